/*
 * Tests a path's extension by ordinal, case-sensitive match, so "a.CSV" is not CSV.
 */
using System.IO;

namespace Trainer.Helpers
{
    public class IOHelper
    {
        public static bool IsCSV(string filePath) => Path.GetExtension(filePath) == ".csv";
        public static bool IsXLSX(string filePath) => Path.GetExtension(filePath) == ".xlsx";
    }
}
