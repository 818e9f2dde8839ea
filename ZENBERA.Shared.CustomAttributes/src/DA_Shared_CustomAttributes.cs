/*
 * Defines two attributes that each hold one string, fixed at construction and exposed read-only:
 * one for assemblies, one for classes, carrying a settings file name.
 */
using System;

namespace ZENBERA.Shared.CustomAttributes
{
  #region DaAttribute

  [AttributeUsage(AttributeTargets.Assembly)]
  public class DaAttribute : Attribute
  {
    #region vars

    /// <summary>
    /// Assigned only in the constructor, so the value cannot change afterwards.
    /// </summary>
    private string _metadata;
    public string Metadata
    {
      get { return _metadata; }
    }


    #endregion

    #region constructos

    /// <summary>
    /// Chains to the string constructor, so Metadata is empty rather than null.
    /// </summary>
    public DaAttribute() : this(string.Empty)
    { }

    public DaAttribute(string metadata)
    {
      _metadata = metadata;
    }

    #endregion
  }

  #endregion

  #region Settings

  /***** Settings *****/

  [AttributeUsage(AttributeTargets.Class)]
  public class SettingsFileNameAttribute : Attribute
  {
    #region vars

    private string _fileName;
    public string FileName
    {
      get { return _fileName; }
    }

    #endregion

    #region constructos

    public SettingsFileNameAttribute() : this(string.Empty)
    { }

    /// <summary>
    /// A null argument is stored as given; only the parameterless form guarantees an empty string.
    /// </summary>
    public SettingsFileNameAttribute(string fileName)
    {
      _fileName = fileName;
    }

    #endregion
  }

  #endregion
}
