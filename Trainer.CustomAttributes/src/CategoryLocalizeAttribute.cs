namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Names the resource key of the localized category of a property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class CategoryLocalizeAttribute : Attribute
  {
    public string Key { get; }

    public CategoryLocalizeAttribute(string key)
    {
      Key = key;
    }
  }
}
