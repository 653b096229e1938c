/*
 * Contract for a printable document. It exposes the page size both as a print media size and as a
 * WPF Size, plus the margin, colour, orientation, processing state, parts and a save call.
 */
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using VALNEVIK.Brivodex.RF.API.Reports.Views;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    public interface IRFDocument : ISeparatePages
    {
        PageMediaSizeName PageSizeName { get; }

        PageMediaSize PageMediaSize { get; }

        Size PageSize { get; }

        Thickness PageMargin { get; }

        bool IsProcessed { get; }

        IEnumerable<IRFDocumentPart> DocumentParts { get; }

        void SaveMe();

        Brush PageColor { get; }

        PageOrientation Orientation { get; }

        Size ActualSize { get; }

        /// <summary>
        /// The only settable member declared here, so a caller holding this interface can switch
        /// separate-page output on or off.
        /// </summary>
        bool IsSeparatePagesDesired { get; set; }
    }
}
