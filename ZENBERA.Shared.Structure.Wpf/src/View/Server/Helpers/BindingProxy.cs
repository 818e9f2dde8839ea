/*
 * Freezable that holds one Data value. When it is declared as a resource, it can take the
 * inherited DataContext, so elements outside the visual tree can bind through its Data.
 */
using System.Windows;

namespace ZENBERA.Shared.Structure.Wpf.View.Server.Helpers
{
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable needs this factory to create new instances when it is cloned.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
