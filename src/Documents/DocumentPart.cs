/*
 * Describes a section of a printable document. DocumentPartType names the region, from header,
 * body and footer to the four margin areas or a sub-view. IRFDocumentPart gives that type, its
 * size, the owning IRFDocument and the controls to print in it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    public enum DocumentPartType
    {
        Header,
        Body,
        Footer,
        TopMarginArea,
        BottomMarginArea,
        LeftMarginArea,
        RightMarginArea,
        SubView
    }

    public interface IRFDocumentPart
    {
        DocumentPartType PartType { get; }

        Size PartSize { get; }

        IRFDocument ParentPage { get; }

        IEnumerable<IRFDocumentControl> PrintableControls { get; }
    }
}
