 /*
  * Keeps the viewer's settings, including the per-screen output list, as one cached instance
  * backed by an XML file whose name is kept in the static SettingsFile. Open with a file name
  * reloads when nothing is cached, when a reload is forced or when the name differs from the
  * current file. It then makes that name current, so later calls to Open without arguments and to
  * Save use the same file. Save writes the given instance and reports errors in a warning box
  * instead of throwing.
  */
 using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

using Shared.Other;

namespace Trainer.Settings
{
	[Serializable]
	public sealed class TrainerViewerSettings
	{
		// файл с параметрами
		[XmlIgnore]
		public static string SettingsFile = "settingsViewer.xml";

		#region Поля

		// экземпляры классов
		[XmlIgnore]
		private static TrainerViewerSettings _settings = null;

		// проект тренажера
		[XmlIgnore]
		private string _project = string.Empty;

		// форма старта моделирования
		[XmlIgnore]
		private string _startForm = string.Empty;

		// форма отладки моделирования
		[XmlIgnore]
		private string _debugForm = string.Empty;

		// отладка
		[XmlIgnore]
		private bool _debugMode = false;

		[XmlIgnore]
		private string _logicsViewExecutable = string.Empty;

		[XmlIgnore]
		private string _username = "operator";

		[XmlIgnore]
		private string _password = "YOUR_PASSWORD";

		// путь к файлам оценок оперативного контроля
		[XmlIgnore]
		private string _torleriaOfflineEstimationFilesPath =
			System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), @"TORLERIA\TRENAGER_RTME\_ELECENG\BIN\");

		// имя файла оценок оперативного контроля
		[XmlIgnore]
		private string _torleriaUserEventsFileName = "Events";

		#endregion

		#region Свойства

		// проект тренажера
		public string Project
		{
			get { return _project; }
			set { _project = value; }
		}

		// параметры экранов для вывода старта моделирования
		public List<ScreenSettings> ViewerOnScreens { get; set; }
		
		// форма исходного состояния
		public string StartForm
		{
		  get { return _startForm; }
		  set { _startForm = value; }
		}

		// форма отладки моделирования
		public string DebugForm
		{
		  get { return _debugForm; }
		  set { _debugForm = value; }
		}

		// отладка
		public bool DebugMode
		{
			get { return _debugMode; }
			set { _debugMode = value; }
		}

		// путь к файлу исполнения "Просмотр логических выражений.exe"
		// отладка логических алгоритмов
		public string LogicsViewExecutable
		{
			get { return _logicsViewExecutable; }
			set { _logicsViewExecutable = value; }
		}

		// комбинация логин/пароль
		public string Username
		{
			get => _username;
			set => _username = value;
		}

		public string Password
		{
			get => _password;
			set => _password = value;
		}

		// путь к файлам оценок оперативного контроля
		public string TorleriaOfflineEstimationFilesPath
		{
			get => _torleriaOfflineEstimationFilesPath;
			set => _torleriaOfflineEstimationFilesPath = value;
		}

		// имя файла оценок оперативного контроля
		public string TorleriaUserEventsFileName
		{
			get => _torleriaUserEventsFileName;
			set => _torleriaUserEventsFileName = value;
		}

		#endregion

		// конструктор
		private TrainerViewerSettings()
		{
			// The list is created here so that a fresh instance always has an empty screen list
			// rather than null.
			ViewerOnScreens = new List<ScreenSettings>();
		}

		// сохранить параметры
		public static void Save(TrainerViewerSettings settings)
		{
			try
			{
				// SettingsFile is the name last passed to Open, so settings loaded from a custom
				// file are saved back to that file.
				SerializeHelperXML.Serialize(settings, typeof(TrainerViewerSettings), SettingsFile);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Запись " + SettingsFile, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		public static TrainerViewerSettings Open()
		{
			// Reuses the cached instance, because the name passed in is the current file name.
			return Open(SettingsFile, forcedOpen: false);
		}

		// открыть файл настроек
		public static TrainerViewerSettings Open(string settingsFile, bool forcedOpen = false)
		{
		  // The name comparison ignores case. For example, after Open("a.xml"), a call to
		  // Open("A.XML") keeps the cache, while a call to Open("b.xml") reads b.xml and replaces
		  // the cached instance.
		  if (_settings == null || forcedOpen || !string.Equals(SettingsFile, settingsFile, StringComparison.OrdinalIgnoreCase))
		  {
				// An empty or unreadable result falls back to a new instance with default values
				// and an empty screen list.
				_settings = SerializeHelperXML.Deserialize(typeof(TrainerViewerSettings), settingsFile) as TrainerViewerSettings
					?? new TrainerViewerSettings();
			}

			if (_settings != null)
			{
				// The current file name changes after any reload, so a later Save writes to the
				// file that was just opened.
				SettingsFile = settingsFile;
			}

		  return _settings;
		}
  }
}
