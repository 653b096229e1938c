/*
 * Renders a document paginator or a fixed document as XPS, either into a byte array or into a
 * file. Both in-memory overloads pass a lambda to one private converter, and the lambda picks the
 * Write overload with or without a print ticket. The converter builds a package over a memory
 * stream, writes to it, closes it and returns the bytes. After each conversion the current
 * dispatcher is drained down to idle priority.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    public class XpsManager
    {
        public static byte[] ConvertToXps(DocumentPaginator paginator, PrintTicket printTicket = null)
        {
            return ConvertToXps(
                writer =>
                    {
                        if (printTicket != null)
                        {
                            writer.Write(paginator, printTicket);
                        }
                        else
                        {
                            writer.Write(paginator);
                        }
                    });
        }

        public static byte[] ConvertToXps(FixedDocument fixedDocument, PrintTicket printTicket = null)
        {
            return ConvertToXps(
                writer =>
                    {
                        if (printTicket != null)
                        {
                            writer.Write(fixedDocument, printTicket);
                        }
                        else
                        {
                            writer.Write(fixedDocument);
                        }
                    });
        }

        private static byte[] ConvertToXps(Action<System.Windows.Xps.XpsDocumentWriter> write)
        {
            using (var stream = new MemoryStream())
            {
                using (var package = Package.Open(stream, FileMode.Create))
                {
                    var document = new XpsDocument(package);
                    try
                    {
#pragma warning disable SEC0010 // Resource object could be left open after finishing execution leading to performance and security problem.
                        var writer = XpsDocument.CreateXpsDocumentWriter(document);
#pragma warning restore SEC0010 // Resource object could be left open after finishing execution leading to performance and security problem.
                        write(writer);
                    }
                    finally
                    {
                        document.Close();
                        FreeMemory();
                    }
                }
                // The bytes are read only after the package's using block ends, because disposing
                // the package is what completes the archive in the stream.
                return stream.ToArray();
            }
        }

        public static void SaveAsXpsFile( string fileName ,
                                         DocumentPaginator paginator ,
                                         PrintTicket printTicket )
        {
            // An existing file is deleted so that a new package is created rather than the old one
            // being opened.
            if ( File.Exists( fileName ) )
            {
                File.Delete( fileName );
            }
            XpsDocument doc = new XpsDocument( fileName , FileAccess.ReadWrite );
            try
            {
                XpsDocument.CreateXpsDocumentWriter( doc ).Write( paginator , printTicket );
            }
            finally
            {
                doc.Close();

                FreeMemory();
            }
        }

        private static void FreeMemory()
        {
            // Invoking a no-op at SystemIdle priority from the dispatcher's own thread returns
            // only after queued work of higher priority has run.
            Dispatcher.CurrentDispatcher.Invoke
                (
                 DispatcherPriority.SystemIdle ,
                 new DispatcherOperationCallback( a => null ) ,
                 null
                );
        }
    }
}
