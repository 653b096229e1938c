/*
 * Keeps a design component's selection adorner in step with an IsSelected dependency property
 * registered for each component type T. When the value changes, the handler first fixes an
 * auto-sized element's width and height to its current rendered size. It then fetches the
 * element's adorner from the adorner layer of its parent RFDesignerCanvas, creating one on first
 * use, and shows or hides it. An element whose direct parent is not such a canvas gets no adorner
 * and stays unchanged.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design.Adorners;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    /// <summary>
    /// Control utility class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static class ControlsUtility<T> where T : class, IDesignComponent
    {
        /// <summary>
        /// The class is generic, so each closed type T has its own static field and registers the
        /// property once with owner typeof(T). The default is false, and every change goes through
        /// the handler below.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected",
            typeof(bool),
            typeof(T),
            new FrameworkPropertyMetadata(false,
                OnSelectedPropertyChanged, OnSelectedPropertyCoerce));

        private static void OnSelectedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs arg)
        {
            if (obj == null || !(obj is T)) return;

            T designItem = (obj as T);
            FrameworkElement frameworkElement = (designItem as FrameworkElement);
            if (frameworkElement == null)
                return;

            // Intialize control in case it has default stretch values
            if (double.IsNaN(frameworkElement.Width))
                frameworkElement.Width = frameworkElement.ActualWidth;
            if (double.IsNaN(frameworkElement.Height))
                frameworkElement.Height = frameworkElement.ActualHeight;

            // Ensure the control has a proper size and is loaded
            if (!(designItem is IRFLineControl))
            {
                if (double.IsNaN(frameworkElement.Width) || double.IsNaN(frameworkElement.Height)) return;
            }

            Adorner adonrer = GetAdorner(designItem);
            if (adonrer == null) return;
            // A null new value counts as false and hides the adorner.
            if (arg.NewValue != null && Convert.ToBoolean(arg.NewValue))
                adonrer.Visibility = Visibility.Visible;
            else
                adonrer.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Returns the value unchanged, so no coercion takes place.
        /// </summary>
        private static object OnSelectedPropertyCoerce(DependencyObject obj, Object o)
        {
            return o;
        }

        /// <summary>
        /// Reuses the first adorner already on the element. Otherwise a line control gets an
        /// RFLineAdorner and any other component a resize-rotate adorner, whose flag is true for
        /// form tables. The new adorner is added to the layer so later calls find it there.
        /// </summary>
        private static Adorner GetAdorner(T designItem)
        {
            FrameworkElement control = (designItem as FrameworkElement);
            if (control != null)
            {
                RFDesignerCanvas parent = (control.Parent as RFDesignerCanvas);
                if (parent != null)
                {
                    AdornerLayer layer = parent.AdornerLayer;
                    if (layer != null)
                    {
                        Adorner[] adorners = layer.GetAdorners(control);
                        if (adorners != null && adorners.Length > 0) return adorners[0];

                        if (designItem is IRFLineControl)
                        {
                            Adorner adorner = new RFLineAdorner(designItem as IRFLineControl);
                            layer.Add(adorner);
                            return adorner;
                        }
                        else
                        {
                            Adorner adorner = new RFComponentResizeRotateAdorner(designItem, designItem is API.FormTemplates.Views.IFormTable);
                            layer.Add(adorner);
                            return adorner;
                        }
                    }
                }
            }
            return null;
        }
    }
}
