/*
 * Defines a class-only marker attribute built on DescriptionAttribute that adds no members of its
 * own.
 */
namespace Trainer.CustomAttributes
{
  using System;
  using System.ComponentModel;


  [AttributeUsage(AttributeTargets.Class)]
  public class NoBaseAbstractAttribute : DescriptionAttribute
  {
  }
}
