using Microsoft.Win32;

using System.IO;

namespace Trainer.InputDialogs.StandartDialogs;

/// <summary>
/// Иморт оконных диалоговых окон для <see cref="OpenFileDialog"/> и <see cref="SaveFileDialog"/>.
/// </summary>
public static class WindowsDialogs
{
  /// <summary>
  /// Открыть диалог выбора файла, при этом возвращает, если выбрано `true`, путь файла "FileName", иначе выводит пустую строку <see cref="string"/>.
  /// </summary>
  public static string SelectFilePathToSave(string defaultExt, string filter, int filterIndex = 1)
  {
    SaveFileDialog saveFileDialog = new()
    {
      DefaultExt = defaultExt,
      Filter = filter,
      FilterIndex = filterIndex
    };

    string selectedPath = string.Empty;

    if (saveFileDialog.ShowDialog() == true)
    {
      selectedPath = saveFileDialog.FileName;
    }

    return selectedPath;
  }

    /// <summary>
    /// Открыть диалог выбора файла, при этом возвращает, если выбрано `true`, путь файла "FileName", иначе выводит пустую строку <see cref="string"/>.
    /// </summary>
  public static string SelectFileToOpen(string lastOpenedFile, string defaultExt, string filter, int filterIndex = 1)
  {
    OpenFileDialog openFileDialog = new()
    {
      DefaultExt = defaultExt,
      Filter = filter,
      FilterIndex = filterIndex
    };
    if (!string.IsNullOrEmpty(lastOpenedFile))
    {
      string fileDir = Path.GetDirectoryName(lastOpenedFile);
      if (Directory.Exists(fileDir))
        openFileDialog.InitialDirectory = fileDir;
    }

    string selectedPath = string.Empty;

    if (openFileDialog.ShowDialog() == true)
    {
      selectedPath = openFileDialog.FileName;
    }

    return selectedPath;
  }
}
