/*
 * Stand-in for the OPC UA application instance: loads the client's configuration from the file
 * "<ConfigSectionName>.Config.xml" in the program's folder (an XML ApplicationConfiguration; a
 * missing or unreadable file throws). The in-memory transport uses no certificates, so the
 * certificate check only needs a loaded configuration.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Opc.Ua.Configuration
{
    public sealed class ApplicationInstance
    {
        public ApplicationType ApplicationType { get; set; }

        public string ConfigSectionName { get; set; }

        public string ApplicationName { get; set; }

        public ApplicationConfiguration ApplicationConfiguration { get; set; }

        public Task<ApplicationConfiguration> LoadApplicationConfiguration(bool silent)
        {
            string file = Path.Combine(AppContext.BaseDirectory, ConfigSectionName + ".Config.xml");
            using (FileStream stream = File.OpenRead(file))
            {
                ApplicationConfiguration = (ApplicationConfiguration)new XmlSerializer(typeof(ApplicationConfiguration)).Deserialize(stream);
            }

            ApplicationName = ApplicationConfiguration.ApplicationName;
            return Task.FromResult(ApplicationConfiguration);
        }

        public Task<bool> CheckApplicationInstanceCertificate(bool silent, ushort minimumKeySize)
        {
            return Task.FromResult(ApplicationConfiguration != null);
        }
    }
}
