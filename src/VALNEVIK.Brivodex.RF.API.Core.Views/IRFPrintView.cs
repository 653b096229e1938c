/*
 * Declares paging, zoom and printing of a workspace's print preview; the Can and Has properties
 * let callers check before calling the matching method.
 */
using System.Printing;

namespace VALNEVIK.Brivodex.RF.API.Core.Views
{
    /// <summary>
    /// The print preview of a workspace's view.
    /// </summary>
    public interface IRFPrintView
    {
        double Zoom { get; set; }

        bool CanGoToNextPage { get; }

        bool CanGoToPreviousPage { get; }

        bool CanIncreaseZoom { get; }

        bool HasPages { get; }

        bool HasValidDocument { get; }

        void IncreaseZoom();

        void FitToWidth();

        void FitToMaxPagesAcross(int pagesAcross);

        void NextPage();

        void PreviousPage();

        /// <summary>
        /// The PrintTicket carries the page and device settings.
        /// </summary>
        void Print(PrintTicket printTicket);
    }
}
