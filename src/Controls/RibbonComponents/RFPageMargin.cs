/*
 * Holds one named margin preset in centimetres and exposes it in 1/96-inch pixels for layout.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    public class RFPageMargin : INotifyPropertyChanged
    {
        /// <summary>
        /// Only CMValue raises PropertyChanged; Name and the derived Value do not, so a binding to
        /// Value is not told when CMValue changes.
        /// </summary>
        private Thickness _cmValue;
        public PageMarginName Name{ get; set; }

        public Thickness CMValue
        {
            get
            {
                return _cmValue;
            }
                
            set
            {
                _cmValue = value;
                RaisePropertyChanged("CMValue");
            }
        }

        /// <summary>
        /// Computed on each read; for example, 2.54 cm on every side gives 96 px.
        /// </summary>
        public Thickness Value 
        {
            get
            {
                return new Thickness(CMValue.Left.ToPx(),
                  CMValue.Top.ToPx(),
                 CMValue.Right.ToPx(),
                 CMValue.Bottom.ToPx());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
