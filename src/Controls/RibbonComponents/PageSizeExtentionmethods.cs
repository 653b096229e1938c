/*
 * Converts page measurements between device-independent pixels (96 per inch), centimetres and
 * points. It also maps Thickness and Size values onto the named margin presets and paper sizes
 * that RFPageInfoFactory supplies. Every conversion goes through inches: ToCm multiplies by 2.54
 * and divides by 96, and ToPx does the reverse. The margin and media-size lookups first convert to
 * the unit their list uses, then compare. The comparison is exact equality, so a value that
 * differs only in its last digits matches no preset and takes the fallback entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public static class PageSizeExtentionmethods
    {
        public static string ToPageSizeFriendlyName(this PageMediaSizeName? sizeMediaName)
        {
            if (!sizeMediaName.HasValue) return string.Empty;
            return RFPageInfoFactory.GetPageSizeDisplayName(sizeMediaName.Value);
        }

        /// <summary>
        /// A null pixel value yields 0 cm. Example: 96 px is 96 * 2.54 / 96 = 2.54 cm, one inch.
        /// </summary>
        public static double ToCm(this double? pixel)
        {
            if (!pixel.HasValue) return 0;
            return pixel.Value * 2.54 / 96;
        }

        public static double ToCm(this double pixel)
        {
            return pixel * 2.54 / 96;
        }

        /// <summary>
        /// This is the inverse of ToCm: 2.54 cm gives 2.54 / 2.54 * 96 = 96 px, and 21 cm gives
        /// about 793.70 px.
        /// </summary>
        public static double ToPx(this double cm)
        {
            return cm / 2.54 * 96;
        }

         public static double ToPx(this double? cm)
        {
            if (!cm.HasValue) return 0;
           return cm.Value / 2.54 * 96;
        }

         /// <summary>
         /// Points are 1/72 inch, so 12 pt becomes 12 * 96 / 72 = 16 px; ConvertToPoint reverses
         /// it.
         /// </summary>
         public static double ConvertToPixel(this double points)
         {
             return points * 96 / 72;
         }

         public static double ConvertToPoint(this double pixels)
         {
             return pixels * 72 / 96;
         }

        /// <summary>
        /// Each side is converted on its own, and a px-to-cm-to-px round trip is exact only up to
        /// floating-point error.
        /// </summary>
        public static Thickness ToCmBasedThickness(this Thickness pxBasedTickness)
        {
            return new Thickness(pxBasedTickness.Left.ToCm(),
                pxBasedTickness.Top.ToCm(),
               pxBasedTickness.Right.ToCm(),
               pxBasedTickness.Bottom.ToCm());
        }

        public static Thickness ToPxBasedThickness(this Thickness cmBasedTickness)
        {
            return new Thickness(cmBasedTickness.Left.ToPx(),
                cmBasedTickness.Top.ToPx(),
              cmBasedTickness.Right.ToPx(),
              cmBasedTickness.Bottom.ToPx());
        }

        /// <summary>
        /// Takes a fresh preset list from the factory and returns the first non-Custom preset whose
        /// CMValue equals the thickness exactly. Otherwise it writes the thickness into the Custom
        /// entry and returns that entry. Single throws unless the list holds exactly one Custom
        /// entry. Example: Thickness(1.27) returns Narrow, while Thickness(2) returns Custom with
        /// CMValue 2.
        /// </summary>
        public static RFPageMargin ToRFPageMarginFromCmBasedThickness(this Thickness cmValue)
        {
            var margins = RFPageInfoFactory.GetPageMargins() as List<RFPageMargin> ??
                          RFPageInfoFactory.GetPageMargins().ToList();

            var found = margins
                .FirstOrDefault(m => m.Name != PageMarginName.Custom && m.CMValue == cmValue);
            if (found != null) return found;

            var def = margins.Single(m => m.Name == PageMarginName.Custom);
            def.CMValue = cmValue;
            return def;

        }

        /// <summary>
        /// Uses the same matching against the caller's list. The Custom entry returned here is the
        /// caller's own object, so its CMValue is overwritten in place and it raises
        /// PropertyChanged.
        /// </summary>
        public static RFPageMargin ToRFPageMarginFromCmBasedThickness(this Thickness cmValue, IEnumerable<RFPageMargin> margins)
        {
            var rfPageMargins = margins as List<RFPageMargin> ?? margins.ToList();
            var found = rfPageMargins.FirstOrDefault(m => m.Name != PageMarginName.Custom && m.CMValue == cmValue);
            if (found != null) return found;
            var def = rfPageMargins.Single(m => m.Name == PageMarginName.Custom);
            def.CMValue = cmValue;
            return def;
        }

        /// <summary>
        /// Converts pixels to centimetres first. 96 px on each side becomes 2.54 cm, and it matches
        /// Normal only if the arithmetic lands on 2.54 exactly.
        /// </summary>
        public static RFPageMargin ToRFPageMarginFromPxBasedThickness(this Thickness pxValue, IEnumerable<RFPageMargin> margins)
        {
            return pxValue.ToCmBasedThickness().ToRFPageMarginFromCmBasedThickness(margins);
        }

        /// <summary>
        /// Returns the first size whose width and height both equal the given pixels; sizes with a
        /// null width or height never match. With no match it creates an Unknown-named size
        /// carrying the given dimensions, so the result is never null.
        /// </summary>
        public static PageMediaSize ToPageMediaSizeFromPxBasedSize(this Size pxBasedSize, IEnumerable<PageMediaSize> mediaSizes)
        {
            return mediaSizes.FirstOrDefault(sz => sz.Width.HasValue && sz.Width.Value == pxBasedSize.Width
                                            && sz.Height.HasValue && sz.Height.Value == pxBasedSize.Height) ??
                   new PageMediaSize(PageMediaSizeName.Unknown, pxBasedSize.Width, pxBasedSize.Height);
        }

        public static PageMediaSize ToPageMediaSizeFromCmBasedSize(this Size cmBasedSize,IEnumerable<PageMediaSize> mediaSizes)
        {
            return new Size(cmBasedSize.Width.ToPx(),cmBasedSize.Height.ToPx()).ToPageMediaSizeFromPxBasedSize(mediaSizes);
        }

        /// <summary>
        /// Works like the overload above, but reads the sizes from the factory, which queries the
        /// printer on each call.
        /// </summary>
        public static PageMediaSize ToPageMediaSizeFromCmBasedSize(this Size cmBasedSize)
        {
            var mediaSizes= RFPageInfoFactory.GetAvailablePageSizes();
            return new Size(cmBasedSize.Width.ToPx(),cmBasedSize.Height.ToPx()).ToPageMediaSizeFromPxBasedSize(mediaSizes);
        }
    }    
}
