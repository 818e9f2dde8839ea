namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Атрибут XLSheetColumnAttribute.<br/>
  /// Свойства и поля, отмеченные этим атрибутом, будут участвовать в процессах заполнения и чтения соответствующей колонки на листе Excel. <br/>
  /// Данные со свойств объекта пишутся в Excel-лист, данные вычитываются со листов в объект.<br/>
  /// </summary>
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
  public class XLSheetColumnAttribute : Attribute
  {
    private int _columnNumber;
    private string _header;


    /// <summary>
    /// Номер колонки на Excel-листе.<br/>
    /// Используется для индексации.
    /// </summary>
    public virtual int ColumnNumber { get => _columnNumber; }


    /// <summary>
    /// Заголовок свойства на Excel-листе.
    /// </summary>
    public virtual string Header { get => _header; set => _header = value; }


    public XLSheetColumnAttribute(int columnNumber)
    {
      _columnNumber = columnNumber;
    }
  }
}
