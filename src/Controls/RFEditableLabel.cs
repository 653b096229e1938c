/*
 * Extends RFLabel with an IsEditing flag held in a dependency property, which OnCancel clears. The
 * constructor also applies the style that ResourcesFactory returns for the RFEditableLabel type.
 */
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFControlStyle("Styles/RFEditableLabel.xaml")]
    public class RFEditableLabel : RFLabel, IEditibaleControl
    {
        public RFEditableLabel()
        {
            // Passes a fixed type rather than the instance, so a subclass gets the same style
            // lookup as this class.
            var s = ResourcesFactory.GetStyle(typeof(RFEditableLabel));
            this.SetValue(StyleProperty, s);
            this.Content = "Test";
        }
        public bool IsEditing
        {
            get
            {
                return (bool)GetValue(IsEditingProperty);
            }
            set
            {
                SetValue(IsEditingProperty, value);
            }
        }

        public virtual void OnCancel()
        {
            IsEditing = false;
        }

        /// <summary>
        /// Always true here; it is virtual so that a subclass can refuse editing.
        /// </summary>
        public virtual bool CanEdit => true;

        #region IsEditing Property

        private static void OnIsEditingChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {

        }

        private static object OnCoerceIsEditing(DependencyObject dObj, object obj)
        {
            return obj;
        }

        /// <summary>
        /// Defaults to false. The change callback does nothing and coercion returns the value
        /// unchanged, so in this class setting IsEditing only stores it.
        /// </summary>
        public static DependencyProperty IsEditingProperty =
          DependencyProperty.Register(
          "IsEditing",
          typeof(bool),
          typeof(RFEditableLabel),
          new PropertyMetadata(false, OnIsEditingChanged, OnCoerceIsEditing));

        #endregion
    }
}
