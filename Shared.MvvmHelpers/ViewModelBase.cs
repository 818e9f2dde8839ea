/*
 * Base for view models that raise PropertyChanged. CallerMemberName fills in the name of the
 * calling property. The generic SetValue writes a backing field and notifies only on a real
 * change, while the Action overload always runs the setter and notifies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Shared.MvvmHelpers
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty or null name tells the bindings that every property changed.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the default equality of T, which for classes without an Equals override means
            // reference equality.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void SetValue(Action setter, [CallerMemberName] string propertyName = null)
        {
            // Has no equality check, and it notifies even when setter is null.
            setter?.Invoke();
            OnPropertyChanged(propertyName);
        }
    }
}
