using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    //If your border does not has a rectangle border or contain children,
    //then use this to be just safe that your border is really clipped
    public class RFClippingBorder : Border
    {

        //This handles to clip the bordered item to very precise if the BorderShape is defined
        //override OnRender and OnApplyChildClip
        protected override void OnRender(DrawingContext dc)
        {
            // The clip is rebuilt on every render, so it follows size and corner changes.
            OnApplyChildClip();
            base.OnRender(dc);
        }



        /// <summary>
        /// Swapping the child puts back the old child's own clip and saves the new child's, so only
        /// the current child is clipped.
        /// </summary>
        public override UIElement Child
        {
            get
            {
                return base.Child;
            }
            set
            {
                if (this.Child != value)
                {
                    if (this.Child != null)
                        this.Child.SetValue(UIElement.ClipProperty, this._oldClip);
                    if (value != null)
                        this._oldClip = value.ReadLocalValue(UIElement.ClipProperty);
                    else
                        this._oldClip = null;
                    base.Child = value;
                }
            }
        }

        private object _oldClip;
        private RectangleGeometry _clipRect = new RectangleGeometry();

        protected virtual void OnApplyChildClip()
        {
            UIElement element = this.Child;
            if (element == null)
            {

                return;
            }

            // The inner radius is the corner radius minus half the border, e.g. 4 - 1 * 0.5 = 3.5;
            // it never goes below 0.
            _clipRect.RadiusY
            = _clipRect.RadiusX
            = Math.Max(0.0, this.CornerRadius.TopLeft - this.BorderThickness.Left * 0.5);
            _clipRect.Rect = new Rect(Child.RenderSize);
            element.Clip = _clipRect;
        }
    }
}
