namespace Trainer.CustomAttributes.Attributes
{
  using System;


  /// <summary>
  /// Name of a class or property as shown to the user: singular and plural.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
  public class PresentationNameAttribute : Attribute
  {
    public string Name { get; }

    public string PluralName { get; }

    public PresentationNameAttribute(string name, string pluralName)
    {
      Name = name;
      PluralName = pluralName;
    }
  }
}
