using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    public class AA : Control
    {
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
        }
    }
    /// <summary>
    /// IDocumentPaginatorSource Implementation that 
    /// presents an instance of IDocumentPaginator 
    /// </summary>
    /// <remarks>
    /// <para>For concrete implementations, simply create a concrete 
    /// class derived from this class, and implement the DocumentPaginator
    /// property with an instance of one of the concrete implemenations of 
    /// DocumentPaginator class.</para>
    /// </remarks>
    public abstract class RFDocumentPaginatorSource : IDocumentPaginatorSource
    {
        /// <summary>
        /// The rfDocument argument is not stored.
        /// </summary>
        public RFDocumentPaginatorSource(IRFDocument rfDocument)
        {

        }
        // Return an instance of DocumentPaginator - derived from the DocumentPaginator class
        public abstract DocumentPaginator DocumentPaginator
        {
            get;
        }
    }
}
