/*
 * Writes byte arrays to uniquely named .jpg files in a fixed subfolder of the system temp
 * directory, and remembers each path so the files can be deleted later. The constructor creates
 * that folder if it is missing. SaveToTempAndGetPath writes a file and records its path, and Clear
 * deletes every recorded file that still exists and then empties the list. Both methods take the
 * same lock, so calls from several threads never interleave on the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Shared.FileUtils
{
    public sealed class TempFilesHelper
    {
        private readonly object _syncObject;
        private readonly List<string> _tempImages;
        private readonly string _tempImagesDirectoryPath;

        public TempFilesHelper()
        {
            _syncObject = new object();
            _tempImagesDirectoryPath = Path.Combine(Path.GetTempPath(), "RTM", "TempImage");
            CheckTempImagesDirectory();
            _tempImages = new List<string>();
        }

        public string SaveToTempAndGetPath(byte[] imageBytes)
        {
            string filePath = string.Empty;
            lock (_syncObject)
            {
                // Unique across helpers: every content item has its own helper, and MigraDoc reads the
                // files only when the whole document renders.
                filePath = Path.Combine(_tempImagesDirectoryPath, $"temp_file_{Guid.NewGuid():N}.jpg");
                // The path is recorded before the write, so if writing throws, Clear still visits
                // the path and skips it when no file was created.
                _tempImages.Add(filePath);

                using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    file.Write(imageBytes, 0, imageBytes.Length);
                }
            }
            return filePath;
        }

        public void Clear()
        {
            lock (_syncObject)
            {
                foreach (string file in _tempImages)
                {
                    // Files already removed by other code are skipped rather than deleted again.
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                // Emptying the list lets the same helper collect a new batch of files after Clear.
                _tempImages.Clear();
            }
        }

        private void CheckTempImagesDirectory()
        {
            if (!Directory.Exists(_tempImagesDirectoryPath))
            {
                Directory.CreateDirectory(_tempImagesDirectoryPath);
            }
        }
    }
}
