namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Marks a property that indicates the item's common binding.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class CommonBindingIndicatorAttribute : Attribute
  {
  }
}
