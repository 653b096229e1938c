using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Core.Models;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design
{
    /// <summary>
    /// Host control for designer component
    /// </summary>
    [RFControlStyle("Design/Styles/RFComponentDesignHost.xaml")]
    public class RFComponentDesignHost : ContentControl, ISelectableComponent, IRFControl
    {
        #region Dependency Properties

        public static readonly System.Windows.DependencyProperty IsSelectedProperty = 
            System.Windows.DependencyProperty.Register("IsSelected", typeof(bool),
                                                       typeof (RFComponentDesignHost),
                                                       new System.Windows.FrameworkPropertyMetadata(false));

        #endregion

        public RFComponentDesignHost()
        {
            // Apply the control style
            var controlStyle = ResourcesFactory.GetStyle(typeof(RFComponentDesignHost));
            
            // Set as a local value, so this style takes precedence over an implicit style found in
            // resources.
            SetValue(System.Windows.FrameworkElement.StyleProperty, controlStyle);
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        static RFComponentDesignHost()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof (RFComponentDesignHost),
                new System.Windows.FrameworkPropertyMetadata(typeof (RFComponentDesignHost)));
        }

        /// <summary>
        /// Handler the mouse down event.
        /// </summary>
        /// <param name="e">The mouse button event info</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            // Select the component, when clicked
            var parent = VisualTreeHelper.GetParent(this) as RFDesignerCanvas;
            // Selection applies only when the host's visual parent is an RFDesignerCanvas;
            // anywhere else the press only passes through.
            if (parent != null)
            {
                // Holding Control or Shift toggles only this component in the selection; without
                // either key a click on an unselected component replaces the whole selection.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                {
                    // Control and shift multi select
                    if (IsSelected)
                        parent.SelectionService.RemoveFromSelection(this);
                    else
                        parent.SelectionService.AddToSelection(this);
                }
                else
                {
                    // A plain click on a component that is already selected leaves the selection
                    // as it is, so a multi-selection survives a click on one of its members.
                    if (!IsSelected)
                    {
                        // Normal Select
                        parent.SelectionService.SelectComponenet(this);
                    }
                }
                // Focus is taken after the selection change, and only inside a designer canvas.
                Focus();
            }
            // Left unhandled so the press keeps travelling its route and later handlers, including
            // the bubbling MouseDown, still see it.
            e.Handled = false;
        }

        /// <summary>
        /// Gets or sets the RFControlId (Same as Name of the RF Designer component).
        /// Used by serializer.
        /// </summary>
        public string RFControlId { get; set; }

        /// <summary>
        /// ISelectableComponent implementation
        /// </summary>
        public bool CanSelect
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Designer component host
    /// </summary>
    /// <typeparam name="T">The type of the Controls hosted by this host</typeparam>
    public class RFComponentDesignHost<T> : RFComponentDesignHost
        where T : System.Windows.FrameworkElement
    {
        public RFComponentDesignHost()
        {
            // Runs after the base constructor, so the style is already applied when the content is
            // set.
            CreateHostedElement();

            // Default alignemnt
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            VerticalAlignment = System.Windows.VerticalAlignment.Top;
        }

        /// <summary>
        /// Ceate the hosted element
        /// </summary>
        private void CreateHostedElement()
        {
            // T must have a public parameterless constructor; the FrameworkElement constraint does
            // not enforce this, so Activator throws at run time otherwise.
            var element = (System.Windows.FrameworkElement)System.Activator.CreateInstance(typeof(T));
            // The hosted control takes no hit tests, so every click lands on the host and selects
            // it rather than operating the control.
            element.IsHitTestVisible = false;
            Content = element;
        }

        /// <summary>
        /// Gets the Hosted ELement
        /// </summary>
        public T HostedElement
        {
            // Null if Content is later replaced by something that is not a T.
            get { return Content as T; }
        }
    } 
}
