using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using System;
using System.Collections.Generic;
using System.Windows;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    public static class SnapUtility
    {
        /// <summary>
        /// Performs snap to grid on all the form controls
        /// </summary>
        /// <param name="snapableControls">
        /// Collection of form controls, <see cref="IEnumerable<ISnapableControl>"/>
        /// </param>
        /// <param name="formView">
        /// <see cref="IFormView"/>
        /// </param>
        public static void PerformSnapToGrid(this IEnumerable<ISnapableControl> snapableControls, IFormView formView)
        {
            foreach (var control in snapableControls)
            {
                control.PerformSnapToGrid(formView);
            }
        }

        /// <summary>
        /// Performs snap to grid on a form control
        /// </summary>
        /// <param name="snapableControl">
        /// form control, <see cref="ISnapableControl"/>
        /// </param>
        /// <param name="formView">
        /// <see cref="IFormView"/>
        /// </param>
        public static void PerformSnapToGrid(this ISnapableControl snapableControl, IFormView formView)
        {
            // Nothing happens when snapping is off, the grid size is zero or negative, or there is
            // no control.
            if (formView == null || !formView.SnapControlsToGrid || formView.FormGridSizeInCM <= 0 || snapableControl == null)
            {
                return;
            }
            double gridSize = formView.FormGridSizeInCM.ToPx();
            var control = snapableControl as FrameworkElement;
            if (control == null)
            {
                return;
            }
            var margin = control.Margin;
            // IEEERemainder rounds to the nearest multiple rather than flooring. With a grid of
            // 10, a margin of 14 gives 4, so it snaps to 10; a margin of 16 gives -4, so it snaps
            // to 20.
            double topRemainder = Math.IEEERemainder(margin.Top, gridSize);
            double leftRemainder = Math.IEEERemainder(margin.Left, gridSize);
            // The right and bottom margins are reset to zero, so only left and top placement
            // survives snapping.
            control.Margin = new Thickness(margin.Left - leftRemainder, margin.Top - topRemainder, 0, 0);
        }
    }
}
