/*
 * Declares what a host needs to drive a workspace: its view and print preview, the data view
 * model, the undo manager, names and descriptions, and the loading and export operations.
 * GetService lets a caller ask for a service by its type.
 */
using System;
using System.IO;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.Undo;

namespace VALNEVIK.Brivodex.RF.API.Core.ViewModels
{
    /// <summary>
    /// A workspace: a view with its data, services, undo steps and print preview.
    /// </summary>
    public interface IRFWorkspaceViewModel : IRFViewModelBase
    {
        IRFView View { get; }

        IRFPrintView PrintView { get; }

        IRFDataViewModel DataViewModel { get; }

        IUndoManager UndoMgr { get; }

        string CustomName { get; set; }

        string CustomDescription { get; set; }

        bool IsCustom { get; }

        string Name { get; }

        string Description { get; }

        string LastErrorMessage { get; }

        object GetService(Type serviceType);

        void Bind();

        void ShowPreview();

        /// <summary>
        /// The layout is read from a stream the caller supplies.
        /// </summary>
        void Load(Stream viewStream);

        bool SaveAsXps(string fileName);

        /// <summary>
        /// The flags also open the written file, or convert the output to PDF.
        /// </summary>
        bool SaveAsXps(string fileName, bool autoOpen, bool convertToPDF);

        bool SaveAsPDF(string fileName);

        bool SaveAsPDF(string fileName, bool autoOpen);

        void SaveAsCSV(string fileName);

        void SaveAsTSV(string fileName);

        bool SaveAsXLS(string fileName);

        /// <summary>
        /// Takes no file name, unlike the overload above.
        /// </summary>
        void SaveAsXLS();

        bool SendEmail();

        /// <summary>
        /// The enum value picks the kind of file attached, e.g. SendToEmailType.CSV.
        /// </summary>
        bool SendEmail(SendToEmailType fileType);
    }
}
