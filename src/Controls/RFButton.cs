/*
 * A WPF Button for the form designer. The constructor applies the style from
 * ResourcesFactory.GetStyle and allows deletion. The button always reports itself as designable
 * and selectable, and it keeps its selected state in the IsSelected dependency property that
 * ControlsUtility<RFButton> supplies.
 */
using System.Windows;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFControlStyle("Styles/RFButton.xaml")]
    public class RFButton : Button, IDesignComponent, ISelectableComponent, IRFControl
    {
        public RFButton()
        {
            var s = ResourcesFactory.GetStyle(this);
             // The style is set once, here, so a Style assigned later in XAML or code replaces it.
             this.SetValue(StyleProperty, s);
            CanDelete = true;
        }

        #region IDesignComponent Members

        public bool CanDesign
        {
            get { return true; }
        }

        #endregion


        #region ISelectableComponent Members

        public bool CanSelect
        {
            get { return true; }
        }

        /// <summary>
        /// The constructor sets it to true, but callers can change it afterwards.
        /// </summary>
        public bool CanDelete { get; set; }

        public bool IsSelected
        {
            get { return (bool)GetValue(ControlsUtility<RFButton>.IsSelectedProperty); }
            set { SetValue(ControlsUtility<RFButton>.IsSelectedProperty, value); }
        }

        #endregion

        public string RFControlId { get; set; }
        /// <summary>
        /// A plain property, so changing it raises no callback and does not trigger a redraw.
        /// </summary>
        public ViewMode Mode { get; set; }
    }
}
