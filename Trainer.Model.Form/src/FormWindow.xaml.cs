using System.Windows;
using Trainer.Model.Form.Interface;

namespace Trainer.Model.Form;

/// <summary>
/// Окно формы.
/// </summary>
public partial class FormWindow : Window
{
  #region Public and private methods

  /// <summary>
  /// Конструктор.
  /// </summary>
  /// <param name="formViewModel">ViewModel формы.</param>
  public FormWindow(IFormViewModel formViewModel)
  {
    DataContext = formViewModel;
    InitializeComponent();
    Closed += ClosedHandler;
  }

  /// <summary>
  /// Отображает экземпляр класса <see cref="FormWindow"/>.
  /// </summary>
  /// <param name="formViewModel">ViewModel формы.</param>
  /// <param name="owner">Владелец.</param>
  /// <returns>Экземпляр класса <see cref="FormWindow"/>.</returns>
  public static FormWindow Show(IFormViewModel formViewModel, Window? owner)
  {
    if (owner is not null)
    {
      foreach (var ownedWindow in owner.OwnedWindows.OfType<FormWindow>())
      {
        if (ownedWindow.DataContext is IFormViewModel windowFormViewModel
            && windowFormViewModel.FileName!.Equals(formViewModel.FileName))
        {
          ownedWindow.Activate();

          return ownedWindow;
        }
      }
    }

    var formWindow = new FormWindow(formViewModel)
    {
      Owner = owner
    };

    formWindow.Show();

    return formWindow;
  }

  /// <summary>
  /// Отображает экземпляр класса <see cref="FormWindow"/> в виде диалогового окна.
  /// </summary>
  /// <param name="formViewModel">ViewModel формы.</param>
  /// <param name="owner">Владелец.</param>
  /// <returns>Экземпляр класса <see cref="FormWindow"/>.</returns>
  public static FormWindow ShowDialog(IFormViewModel formViewModel, Window? owner)
  {
    var formWindow = new FormWindow(formViewModel)
    {
      Owner = owner
    };

    formWindow.ShowDialog();

    return formWindow;
  }

  /// <summary>
  /// Закрытие окна.
  /// </summary>
  /// <param name="sender">Источник события.</param>
  /// <param name="e">Аргументы события.</param>
  private void ClosedHandler(object? sender, EventArgs e)
  {
    if (Owner is not null)
    {
      Owner.Activate();
    }
  }

  #endregion
}
