using Shared.MvvmHelpers;
using System.Windows.Input;

namespace Shared.CustomProgress.ViewModel
{
  /// <summary>
  /// Class that holds functionality for a progress view model.
  /// </summary>
  public sealed class ProgressViewModel : ViewModelBase
  {
    #region members

    /// <summary>
    /// Holds the value for the maximum.
    /// </summary>
    private int _maximum;

    /// <summary>
    /// Holds the value for the progress.
    /// </summary>
    private int _progress;

    /// <summary>
    /// Holds the value for the percent.
    /// </summary>
    private int _percent;

    /// <summary>
    /// Holds the value for the text.
    /// </summary>
    private string _text = string.Empty;

    /// <summary>
    /// Holds the value for the showing of the progress.
    /// </summary>
    private bool _showProgress;

    /// <summary>
    /// Whether the Cancel command was recently executed.
    /// </summary>
    private bool _canceled;

    #endregion

    #region properties

    /// <summary>
    /// Gets/sets the maximum value for the progress to end.
    /// </summary>
    public int Maximum
    {
      get { return _maximum; }
      set
      {
        _maximum = value;
        Percent = Calculate();
      }
    }

    /// <summary>
    /// Gets/sets the current value for the progress.
    /// </summary>
    public int Progress
    {
      get { return _progress; }
      set
      {
        _progress = value;
        Percent = Calculate();
      }
    }

    /// <summary>
    /// Gets/sets the percent the progress is achieved.
    /// </summary>
    public int Percent
    {
      get { return _percent; }
      set { SetValue(ref _percent, value, nameof(Percent)); }
    }

    /// <summary>
    /// Gets/sets whether to show progress.
    /// </summary>
    public bool ShowProgress
    {
      get { return _showProgress; }
      set
      {
        SetValue(ref _showProgress, value, nameof(ShowProgress));

        if (_showProgress)
          _canceled = false;
      }
    }

    /// <summary>
    /// Gets/sets the text to display.
    /// </summary>
    public string Text
    {
      get { return _text; }
      set { SetValue(ref _text, value, nameof(Text)); }
    }


    /// <summary>
    /// Gets whether the Cancel command was recently executed.
    /// </summary>
    public bool Canceled => _canceled;

    #endregion

    #region commands

    /// <summary>
    /// Gets/sets the Cancel command.
    /// </summary>
    public ICommand CancelCommand { get; set; }

    #endregion

    #region constructor

    /// <summary>
    /// Creates a new instance of a progress view model.
    /// </summary>
    public ProgressViewModel()
    {
      CancelCommand = new ViewCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
    }

    #endregion

    #region methods

    /// <summary>
    /// Increments the progress.
    /// </summary>
    public void IncrementProgress()
    {
      if (ShowProgress)
        Progress++;
    }

    /// <summary>
    /// Adds the view model to the progress director.
    /// </summary>
    /// <returns>Returns the added view model.</returns>
    public ProgressViewModel AddToDirector()
    {
      return ProgressDirector.Add(this);
    }

    /// <summary>
    /// Whether the Cancel command can be executed.
    /// </summary>
    /// <param name="parameter">An additional parameter.</param>
    /// <returns>Returns true/false.</returns>
    private bool CanExecuteCancelCommand(object parameter)
    {
      return !_canceled;
    }

    /// <summary>
    /// The Cancel command was executed.
    /// </summary>
    /// <param name="parameter">An additional parameter.</param>
    private void ExecuteCancelCommand(object parameter)
    {
      _canceled = true;
    }

    /// <summary>
    /// Calculates the percent by given values.
    /// </summary>
    /// <returns>Returns the calculated value.</returns>
    private int Calculate()
    {
      return ((int)(((Maximum > 0 ? (float)Progress / (float)Maximum : 0f) * 100f)));
    }

    #endregion
  }
}
