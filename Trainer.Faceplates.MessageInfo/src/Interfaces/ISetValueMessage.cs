using DataAccess.CommonBinding.ViewModel;

namespace Trainer.Faceplates.MessageInfo.Interfaces;

/// <summary>
/// Интерфейс, позволяющий из Faceplates аналоговых объекта получить данные для формирования
/// информационных сообщения: название объекта, описание объекта, привязку типа <see cref="IBinding"/> по шаблону.
/// </summary>
public interface ISetValueMessage : INameMessage
{
  /// <summary>
  /// Привязка используется для значений аналоговых сигналов, которые обновляются при посылке сообщений.
  /// <param name="template">Шаблон привязки: {BindingName}.</param>
  /// </summary>
  TagBindingViewModel GetBindingByTemplate(string template);
}
