/*
 * Keeps the editor's working settings as a single shared instance backed by settings.xml in the
 * working directory. Open reads the file once through SerializeHelperXML and caches the result in
 * a static field, so later calls return the same object and see each other's changes. Save writes
 * whatever instance it is given to the same file. Save does not update the cache, so callers
 * normally pass back the object they got from Open. Only the public properties end up in the file;
 * the private fields behind them are reached through those properties.
 */
using System;
using System.Windows;
using System.Xml.Serialization;

using Shared.Other;

namespace Trainer.Settings
{
	[Serializable]
	public sealed class TrainerEditorSettings
	{
		// имя файла с параметрами
		[XmlIgnore]
		private const string _settingsFile = "settings.xml";
		#region Поля
		
		// переменные класса
		[XmlIgnore]
		private static TrainerEditorSettings _settings;

		#endregion

		#region Свойства

		/* параметры рабочей среды Sim-Client */
		// последний открытый проект
		[XmlIgnore]
		private string _lastOpenedProject = string.Empty;
		public string LastOpenedProject
		{
		  get { return _lastOpenedProject; }
		  set { _lastOpenedProject = value; }
		}

		// последний открытый эталонный экран
		[XmlIgnore]
		private string _lastOpenedImage = string.Empty;
		public string LastOpenedImage
		{
		  get { return _lastOpenedImage; }
		  set { _lastOpenedImage = value; }
		}

		// последний открытый экран элемента тренажера
		[XmlIgnore]
		private string _lastOpenedItemImage = string.Empty;
		public string LastOpenedItemImage
		{
		  get { return _lastOpenedItemImage; }
		  set { _lastOpenedItemImage = value; }
		}

		// последний открытый импорт
		[XmlIgnore]
		private string _lastOpenedImport = string.Empty;
		public string LastOpenedImport
		{
		  get { return _lastOpenedImport; }
		  set { _lastOpenedImport = value; }
		}

		// последний открытый формуляр для просмотра/редактирования
		[XmlIgnore]
		private string _lastOpenedViewImage = string.Empty;
		public string LastOpenedViewImage
		{
		  get { return _lastOpenedViewImage; }
		  set { _lastOpenedViewImage = value; }
		}

		// путь к файлу исполнения PlayerRTME.exe
		[XmlIgnore]
		private string _imagePlayerExecutable = string.Empty;
		public string ImagePlayerExecutable
		{
		  get { return _imagePlayerExecutable; }
		  set { _imagePlayerExecutable = value; }
		}

		// путь к файлу исполнения "Точный просмотр.exe"
		[XmlIgnore]
		private string _viewerExecutable = string.Empty;
		public string ViewerExecutable
		{
		  get { return _viewerExecutable; }
		  set { _viewerExecutable = value; }
		}

		// размер
		[XmlIgnore]
		private Size _defaultSize = new Size(640, 480);
		/// <summary>
		/// Starts at 640 by 480 when the file has no stored value or a new instance is created.
		/// </summary>
		public Size DefaultSize
		{
		  get { return _defaultSize; }
		  set { _defaultSize = value; }
		}

		#endregion

		// конструктор
		private TrainerEditorSettings()
		{
		}

		// сохранить параметры
		public static void Save(TrainerEditorSettings settings)
		{
			try
			{
				// A failed write is not rethrown: the caller only sees a warning box with the
				// error text, and the file on disk is left as the serializer left it.
				SerializeHelperXML.Serialize(settings, typeof(TrainerEditorSettings), _settingsFile);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Запись " + _settingsFile, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		// открыть файл настроек
		public static TrainerEditorSettings Open()
		{
			// The file is read only on the first call; later edits to settings.xml on disk are not
			// picked up while the cached instance exists.
			if (_settings == null)
			{
				// If deserialization gives null or an object of another type, a fresh instance
				// with the field defaults is used instead, so Open never returns null.
				_settings = SerializeHelperXML.Deserialize(typeof(TrainerEditorSettings), _settingsFile) as TrainerEditorSettings
					?? new TrainerEditorSettings();
			}

			return _settings;
		}
	}
}
