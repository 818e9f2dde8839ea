/*
 * Defines a marker attribute that holds no data and applies only to classes.
 */
namespace Trainer.CustomAttributes
{
  using System;


  [AttributeUsage(AttributeTargets.Class)]
  public class CanOutAttribute : Attribute
  {
  }
}
