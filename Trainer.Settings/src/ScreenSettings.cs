/*
 * Holds one screen's output settings: whether it is used, its device name, the main window size
 * and an optional offset correction, all as public read-write properties that an XML serializer
 * can store.
 */
using System;
using System.Windows;

namespace Trainer.Settings
{
	[Serializable]
	public sealed class ScreenSettings
	{
		public bool IsChecked { get; set; }

		public string DeviceName { get; set; }

		public int MainWindowWidth { get; set; }

		public int MainWindowHeight { get; set; }



		public bool IsOffsetChecked { get; set; }

		public int MainWindowLeftOffset { get; set; }

		public int MainWindowTopOffset { get; set; }

		public int MainWindowWidthOffset { get; set; }

		public int MainWindowHeightOffset { get; set; }

		// конструктор
		public ScreenSettings()
		{
		  // окно
		  MainWindowWidth = 1920;
		  MainWindowHeight = 1080;

		  MainWindowLeftOffset = 0;
		  MainWindowTopOffset = 0;
		  MainWindowWidthOffset = 0;
		  MainWindowHeightOffset = 0;
		}
	}
}
