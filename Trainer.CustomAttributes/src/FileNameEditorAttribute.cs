namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Marks a property that holds a file name, to be edited with a file picker.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class FileNameEditorAttribute : Attribute
  {
  }
}
