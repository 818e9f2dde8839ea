/*
 * Defines an attribute, usable on any target, that stores an integer order next to the description
 * kept by DescriptionAttribute.
 */
namespace Trainer.CustomAttributes
{
  using System;
  using System.ComponentModel;


  [AttributeUsage(AttributeTargets.All)]
  public class OrderAttribute : DescriptionAttribute
  {
    private int _order;

        
    /// <summary>
    /// Read-only: the value is set once by the constructor and cannot change afterwards.
    /// </summary>
    public int Order { get => _order; }

    public OrderAttribute(int order, string description) : base (description)
    {
      _order = order;
    }
  }
}
