/*
 * A MoveThumb built around a given design item that only adds its own looked-up style and the
 * four-way move cursor, and reports HasOwnStyle as true to the base class.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using System.Windows.Input;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Design.Thumbs
{
    [RFControlStyle("Design/Styles/MoveBoxThumb.xaml")]
    public class MoveBoxThumb : MoveThumb, IRFControl
    {
        #region Constructor
        public MoveBoxThumb(UIElement designItem)
            : base(designItem)
        {
            Style currentStyle = ResourcesFactory.GetStyle(this);
            SetValue(StyleProperty, currentStyle);
            Cursor = System.Windows.Input.Cursors.SizeAll;
        }
        #endregion

        #region implementation
        /// <summary>
        /// Always true here, matching the style the constructor has already set.
        /// </summary>
        protected override bool HasOwnStyle
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region IRFControl implementation
        
        public string RFControlId { get; set; }
        
        #endregion

    }
}
