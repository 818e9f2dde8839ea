/*
 * Carries a project's stored version, ids, sources and lifetime. It checks the stored version
 * against the running app and builds a hash code from chosen project settings, which ModelProject
 * compares with Id.
 */
using Shared.Format;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows;

namespace Trainer.Model.Project
{
    #region ProjectExtension

    [Serializable]
    public sealed class ProjectExtension
    {
        public string Id { get; set; }
        public string SecondId { get; set; }
        public List<string> Sources { get; set; }
        public string Version { get; set; }
        public int Lifetime { get; set; }

        public ProjectExtension()
        {
            Id = string.Empty;
            Sources = new List<string>();
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Lifetime = 0;
            SecondId = string.Empty;
        }

        /// <summary>
        /// Any difference, including an empty version, counts as incompatible. The warning box can
        /// be suppressed for silent checks.
        /// </summary>
        public bool IsVersionCompatibility(bool showMessageBox = true)
        {
            if (string.IsNullOrEmpty(Version) || !Version.Equals(ModelProject.AppVersion))
            {
                if (showMessageBox)
                {
                    MessageBox.Show($"Версия загруженного проекта {Version} несовместима с версией эмулятора {ModelProject.AppVersion}." +
                        $"{Environment.NewLine}Возможны сбои в работе эмулятора.", "Предупреждение", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                return false;
            }
            return true;
        }

        public void VersionUpdate()
        {
            Version = ModelProject.AppVersion;
        }

        /// <summary>
        /// Hashes the project name, grid size, Lifetime, SecondId, the form names of top screens
        /// that lie inside the grid, and this object's non-empty Sources. A screen at Row 5 in a
        /// 5-row grid is left out.
        /// </summary>
        public string GetCode(ModelProject project)
        {
            List<string> licenseFields = new List<string>(new[]
            {
                project.Name,
                project.TopScreensRows.ToString(),
                project.TopScreensColumns.ToString(),
                project.Extension.Lifetime.ToString(),
                project.Extension.SecondId,
            });
            licenseFields.AddRange(
                        project.TopScreens.Where(screen => !string.IsNullOrEmpty(screen.FormName)
                        && screen.Row < project.TopScreensRows && screen.Column < project.TopScreensColumns).Select(screen => screen.FormName)
                );
            licenseFields.AddRange(Sources.Where(source => !string.IsNullOrEmpty(source)));
            return GetCode(licenseFields);
        }



        /// <summary>
        /// Sorts the fields with the default string comparer so input order does not matter, skips
        /// empty ones and concatenates their bytes. The result is the MD5 of those bytes as 32
        /// uppercase hex characters.
        /// </summary>
        public static string GetCode(IEnumerable<string> licenseFields)
        {
            var buffer = new List<byte>();
            foreach (var field in licenseFields.Order())
            {
                if (!string.IsNullOrEmpty(field))
                {
                    buffer.AddString(field);
                }
            }
            using (var md5 = MD5.Create())
            {
                return md5.ComputeHash(buffer.ToArray()).ToHex(false);
            }
        }
    }

    #endregion
}
