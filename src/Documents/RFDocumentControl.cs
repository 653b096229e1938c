using System.Windows.Controls;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    /// <summary>
    ///     Is used to define how a the doc control is printed
    /// </summary>
    public enum DocumentControlRepeatPolicy
    {
        /// <summary>
        /// None and EveryPage differ only in how later pages repeat the control; FirstPageOnly and
        /// LastPageOnly limit it to a single page.
        /// </summary>
        None,
        FirstPageOnly,
        EveryPage,
        LastPageOnly
    }



    /// <summary>
    /// Print settings a document control exposes to the page printer.
    /// </summary>
    public interface IRFDocumentControl
    {
        /// <summary>
        ///     the document control repeat policy
        /// </summary>
        DocumentControlRepeatPolicy RepeatPolicy { get; }

        /// <summary>
        ///     is visual element printable
        /// </summary>
        bool IsPrintable { get; }

        /// <summary>
        ///     should print borders around doc element
        /// </summary>
        bool PrintBorders { get; }
    }
}
