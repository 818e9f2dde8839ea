using System.Collections.Generic;
using Shared.CustomProgress.ViewModel;

namespace Shared.CustomProgress
{
  /// <summary>
  /// Notifies all progress view models what needs to be done.
  /// </summary>
  public static class ProgressDirector
  {
    /// <summary>
    /// Stored the added progresses.
    /// </summary>
    private static List<ProgressViewModel> _viewModels = new List<ProgressViewModel>();

    /// <summary>
    /// Adds a progress view model.
    /// </summary>
    /// <param name="viewModel">The view model to add.</param>
    /// <returns>Returns the added view model.</returns>
    public static ProgressViewModel Add(ProgressViewModel viewModel)
    {
      _viewModels.Add(viewModel);
      return viewModel;
    }

    /// <summary>
    /// Increments the progress of all added progresses.
    /// </summary>
    public static void IncrementProgress()
    {
      foreach (ProgressViewModel viewModel in _viewModels)
        viewModel.IncrementProgress();
    }

    /// <summary>
    /// Sets the maximum of all added progresses.
    /// </summary>
    /// <param name="maximum">The maximum.</param>
    public static void SetMaximum(int maximum)
    {
      foreach (ProgressViewModel viewModel in _viewModels)
        viewModel.Maximum = maximum;
    }

    /// <summary>
    /// Sets the progress of all added progresses.
    /// </summary>
    /// <param name="progress">The progress.</param>
    public static void SetProgress(int progress)
    {
      foreach (ProgressViewModel viewModel in _viewModels)
        viewModel.Progress = progress;
    }

    /// <summary>
    /// Sets the show progress of all added progresses.
    /// </summary>
    /// <param name="showProgress">Whether to show the progress.</param>
    public static void SetShowProgress(bool showProgress)
    {
      foreach (ProgressViewModel viewModel in _viewModels)
        viewModel.ShowProgress = showProgress;
    }
  }
}
