namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Атрибут XLSheetColumnsRangeAttribute.<br/>
  /// Свойства и поля, отмеченные этим атрибутом, 
  /// будут участвовать в процессах заполнения и чтения соответствующих колонок группы колонок на листе Excel. <br/>
  /// Группа определяется по идентификационному номеру.<br/>
  /// Данные со свойств объекта пишутся в Excel-лист, данные вычитываются со листов в объект.<br/>
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
  public class XLSheetColumnsRangeAttribute : Attribute
  {
    private int _id;
    private int? _firstColumnNumber;
    private string _header;

    private bool _isLastColumnsRange;


    /// <summary>
    /// Идентификационный номер группы колонок.
    /// </summary>
    public virtual int Id { get => _id; }
    /// <summary>
    /// Номер первой колонки в группе колонок.
    /// </summary>
    public virtual int? FirstColumnNumber { get => _firstColumnNumber; }


    /// <summary>
    /// Глобальный заголовок группы колонок. Когда есть 3 и больше колонок с командами.<br />
    /// В шаблоне записывается в одну колонку, на которую указывает FirstColumnNumber и является, фактически, идентификационным заголовком группы карманов под группу.<br />
    /// </summary>
    public virtual string Header { get => _header; set => _header = value; }


    /// <summary>
    /// Определяет последняя ли данная группа колонок в объекте Excel. <br />
    /// Действие применимо для произвольных списков.
    /// </summary>
    public bool IsLastColumnsRange { get => _isLastColumnsRange; set => _isLastColumnsRange = value; }



    public XLSheetColumnsRangeAttribute(int id) : base()
    {
      _id = id;
    }

    public XLSheetColumnsRangeAttribute(int id, int firstColumnNumber) : this(id)
    {
      _firstColumnNumber = firstColumnNumber;
    }
  }
}
