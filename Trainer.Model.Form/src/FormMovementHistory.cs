using Trainer.Model.Form.ViewModel;

namespace Trainer.Model.Form;

/// <summary>
/// История перемещений формы.
/// </summary>
public sealed class FormMovementHistory
{
  #region Fields

  /// <summary>
  /// История.
  /// </summary>
  private readonly LinkedList<BaseFormViewModel> _movementHistory = new();

  /// <summary>
  /// Текущая форма в истории.
  /// </summary>
  private LinkedListNode<BaseFormViewModel>? _currentFormInMovementHistory;

  #endregion

  #region Public and private methods

  #region Create, clear and update

  /// <summary>
  /// Создание новой истории с первой формы.
  /// </summary>
  /// <param name="firstForm">Первая форма.</param>
  public void CreateNewHistory(BaseFormViewModel firstForm)
  {
    _currentFormInMovementHistory = null;
    _movementHistory.Clear();

    AddNext(firstForm);
  }

  /// <summary>
  /// Перейти на следующую форму.
  /// </summary>
  /// <param name="nextForm">Следующая форма.</param>
  public void AddNext(BaseFormViewModel nextForm)
  {
    if (_currentFormInMovementHistory is not null)
    {
      _currentFormInMovementHistory = _movementHistory.AddAfter(_currentFormInMovementHistory, nextForm);

      CutOffAfter(_movementHistory, _currentFormInMovementHistory);
    }
    else
    {
      _currentFormInMovementHistory = _movementHistory.AddLast(nextForm);
    }
  }

  /// <summary>
  /// Отсечь всё, что находится после указанного узла.
  /// </summary>
  /// <typeparam name="T">Тип хранимых в коллекциях данных.</typeparam>
  /// <param name="source">Исходная коллекция.</param>
  /// <param name="afterNode">Узел, после которого нужно удалить все узлы.</param>
  private void CutOffAfter<T>(LinkedList<T> source, LinkedListNode<T> afterNode)
  {
    if (ReferenceEquals(afterNode.List, source))
    {
      while (!ReferenceEquals(source.Last, afterNode))
      {
        source.RemoveLast();
      }
    }
  }

  #endregion

  /// <summary>
  /// Можно ли сделать переход назад.
  /// </summary>
  public bool CanBackward => _currentFormInMovementHistory is not null && _currentFormInMovementHistory.Previous is not null;

  /// <summary>
  /// Можно ли сделать переход вперед.
  /// </summary>
  public bool CanForward => _currentFormInMovementHistory is not null && _currentFormInMovementHistory.Next is not null;

  /// <summary>
  /// Перейти на предыдущую форму.
  /// </summary>
  /// <returns>Новая текущая форма.</returns>
  public BaseFormViewModel? Backward()
  {
    if (CanBackward)
    {
      _currentFormInMovementHistory = _currentFormInMovementHistory!.Previous;
      return _currentFormInMovementHistory!.Value;
    }

    return null;
  }

  /// <summary>
  /// Перейти на следующую форму.
  /// </summary>
  /// <returns>Новая текущая форма.</returns>
  public BaseFormViewModel? Forward()
  {
    if (CanForward)
    {
      _currentFormInMovementHistory = _currentFormInMovementHistory!.Next;
      return _currentFormInMovementHistory!.Value;
    }

    return null;
  }

  #endregion
}
