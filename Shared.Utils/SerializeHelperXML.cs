using System;
using System.IO;
using System.Xml.Serialization;

namespace Shared.Other
{
    public static class SerializeHelperXML
    {
        /// <summary>
        /// Writes obj as XML to path, creating missing folders; failures are thrown to the caller.
        /// </summary>
        public static void Serialize(object obj, Type type, string path)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(directory);
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(type).Serialize(stream, obj);
            }
        }

        /// <summary>
        /// Reads an object of the type from the XML file; null when the file is missing or unreadable.
        /// </summary>
        public static object Deserialize(Type type, string path)
        {
            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
