/*
 * Shows the standard Win32 save and open file dialogs modally and turns their nullable result into
 * a path string. Both methods set the same extension, filter and one-based filter index, then read
 * FileName only when ShowDialog returns true. Cancelling gives string.Empty.
 */
using System.IO;
using sd = Microsoft.Win32;

namespace ZENBERA.Shared.StandardDialogs
{
	public class WindowsDialogs
	{
        /// <summary>
        /// The dialog is prefilled with defaultFileName; the chosen path is returned without
        /// checking or creating the file.
        /// </summary>
        public static string SelectFilePathToSave(string defaultFileName, string defaultExt, string filter, int filterIndex = 1)
        {
            sd.SaveFileDialog dlg = new()
            {
                DefaultExt = defaultExt,
                Filter = filter,
				FilterIndex = filterIndex,
                FileName = defaultFileName
            };

            // Show save file dialog box
            bool? result = dlg.ShowDialog();
            // Starting empty means a false or null result returns string.Empty.
            string path = string.Empty;

            // Process save file dialog box results
            if (result == true)
            {
                path = dlg.FileName;
            }

            return path;
        }

        /// <summary>
        /// Allows the user to select a file path to open.
		/// The lastOpenedFile is used to help the dialog open in the appropriate folder.
        /// </summary>
        /// <returns>
        /// Returns the selected file path, or an empty string if the user cancelled.
        /// </returns>
        public static string SelectFileToOpen(string lastOpenedFile, string defaultExt, string filter, int filterIndex = 1)
        {
            // Configure an open file dialog box.
            sd.OpenFileDialog dlg = new()
            {
                DefaultExt = defaultExt,
                Filter = filter,
				FilterIndex = filterIndex
			};

            if (!string.IsNullOrEmpty(lastOpenedFile))
            {
                // "C:\docs\a.txt" gives "C:\docs"; a root path gives null, which Directory.Exists
                // rejects, so the dialog keeps its default folder.
                string directory = Path.GetDirectoryName(lastOpenedFile);

                if (Directory.Exists(directory))
                {
                    dlg.InitialDirectory = directory;
                }
            }

            var path = string.Empty;
            // ShowDialog returns bool?, so only an explicit true counts as a choice.
            if (dlg.ShowDialog() == true)
            {
                path = dlg.FileName;
            }

            return path;
        }
	}
}
