namespace Trainer.CustomAttributes
{
  using System;


  /// <summary>
  /// Names the resource key of the localized description of a property.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class DescriptionLocalizeAttribute : Attribute
  {
    public string Key { get; }

    public DescriptionLocalizeAttribute(string key)
    {
      Key = key;
    }
  }
}
