/*
 * Applies the style from ResourcesFactory.GetStyle to a DocumentViewer. The first constructor that
 * finds a ScrollViewer in that style's control template records the ScrollViewer's name in a
 * static property that every instance shares.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFControlStyle("Styles/RFDocumentViewer.xaml")]
    public class RFDocumentViewer : DocumentViewer,  IRFControl
    {
        /// <summary>
        /// Stays null until some constructor finds a ScrollViewer, so each new viewer repeats the
        /// template search until one does.
        /// </summary>
        public static string ScollViewerName { get; private set; }

        static RFDocumentViewer()
        {
           
        }

        public RFDocumentViewer()
        {
            var s = ResourcesFactory.GetStyle(this);
            this.SetValue(StyleProperty, s);
            if (ScollViewerName == null)
            {
                // SingleOrDefault throws if more than one setter holds a ControlTemplate, and
                // returns null when none does, which leaves the name unset.
                var setter = s.Setters.Cast<Setter>().SingleOrDefault(i => i.Value is ControlTemplate);
                if (setter != null)
                {
                    var controlTemplate = setter.Value as ControlTemplate;
                    if (controlTemplate.HasContent)
                    {
                        // LoadContent builds a fresh copy of the template tree, so only the Name
                        // of this ScrollViewer is kept.
                        var sv = VisualTreeHelperEx.GetChildByType<ScrollViewer>(controlTemplate.LoadContent(), true);
                        if (sv != null)
                        {
                            ScollViewerName = sv.Name;
                        }
                    }
                }
            }
        }

        public string RFControlId { get; set; }
    }
}
