/*
 * A Label for the form designer that can always be designed and selected and, by default, deleted,
 * with its selected state held in the dependency property from ControlsUtility<RFLabel>.
 */
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.API.Core.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public class RFLabel : Label, IDesignComponent, ISelectableComponent, IRFControl
    {
        public RFLabel()
        {
            // Unlike the sibling controls, this constructor applies no style, so subclasses such
            // as RFEditableLabel set their own.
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

        public bool CanDelete { get; set; }
        /// <summary>
        /// A plain property with no change callback, so changing Mode does not trigger a redraw.
        /// </summary>
        public ViewMode Mode { get; set; }

        public bool IsSelected
        {
            get { return (bool)GetValue(ControlsUtility<RFLabel>.IsSelectedProperty); }
            set { SetValue(ControlsUtility<RFLabel>.IsSelectedProperty, value); }
        }

        #endregion

        public string RFControlId { get; set; }
    }
}
