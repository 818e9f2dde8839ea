/*
 * Executing an entry's command calls three host-set static handlers in order (stop, check changes,
 * open its path), skipping any left null.
 */
using ZENBERA.Shared.Wpf.Commands;
using ZENBERA.Shared.Wpf.Mvvm;
using System;
using System.Windows.Input;

namespace ZENBERA.Shared.Services.RecentList
{
    public sealed class RecentItemViewModel : NotifyPropertyChanged
    {
        public string Path { get; private set; }
        /// <summary>
        /// Static, so one handler set by the host serves every entry.
        /// </summary>
        public static Action<string> Stop { get; set; }
        public static Action<string> Open { get; set; }
        public static Action CheckChanged { get; set; }


        public ICommand OpenCommand { get; private set; }

        public RecentItemViewModel(string path)
        {
            Path = path;
            OpenCommand = new DelegateCommand(OpenExecute, CanOpen, null);
        }


        private void OpenExecute(object parameter)
        {
            // Stopping and checking changes come before opening, so the current document is dealt
            // with first.
            Stop?.Invoke("Открыть");
            CheckChanged?.Invoke();
            Open?.Invoke(Path);
        }

        private bool CanOpen(object parameter)
        {
            return true;
        }

    }
}
