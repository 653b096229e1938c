/*
 * Holds one palette colour and a Group label, raising PropertyChanged when either is set so bound
 * gallery items update. RFColorFactory.GetColorItems creates these, and ColorSelectionMenuButton
 * lists them and matches them by colour.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.MSRibbon
{
    public class ColorItem : INotifyPropertyChanged
    {
        /// <summary>
        /// A new brush is built from Color on every read, so two reads give different brush
        /// objects; compare Brush.Color, not the brushes themselves.
        /// </summary>
        public SolidColorBrush Brush
        {
            get
            {
                return new SolidColorBrush(Color);
            }
        }

        private Color _color;

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }

        private string _group;

        public string Group
        {
            get { return _group; }
            set
            {
                _group = value;
                OnPropertyChanged("Group");
            }
        }

        public override string ToString()
        {
            return Color.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so one removed between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
