namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Указывает, что свойство объекта, к которому относится данный атрибут, является тагом (диктионари с определённым ключом).<br/>
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class TagAttribute : Attribute
  {
  }
}
