/*
 * Shows a DateTime as text, formatted with DateFormat and optionally preceded by PrefixText. The
 * text is written once when the control loads and again whenever Value or DateFormat changes, so
 * both paths build the string the same way. Changing only AddPrefixText or PrefixText does not
 * rewrite the text.
 */
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Data;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.Utilities;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    [RFComponentSerializerProvider(typeof(RFDateTextBlockSerializer))]
    public class RFDateTextBlock : RFTextBlock
    {
        /// <summary>
        /// The default Value is evaluated once, when the type is initialized, so every instance
        /// without a set value shows that same moment rather than its own creation time.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(System.DateTime), typeof(RFDateTextBlock), new FrameworkPropertyMetadata(DateUtility.NowForClient.Invoke(), OnValuePropertyProperty, OnCoerceValueProperty));
        public static DependencyProperty DateFormatProperty = DependencyProperty.Register("DateFormat", typeof(string), typeof(RFDateTextBlock), new FrameworkPropertyMetadata(Formatter.Instance.ShortDateTimePattern, OnValuePropertyProperty, OnCoerceValueProperty));

        public RFDateTextBlock()
        {
            AddPrefixText = false;
            PrefixText = "Date:";
            Loaded += RFDateTextBlock_Loaded;
        }

        void RFDateTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // With AddPrefixText set, the default prefix gives "Date: " followed by the formatted
            // value.
            if (AddPrefixText)
                Text = string.Format("{0} {1}", PrefixText, Value.ToString(DateFormat));
            else
                Text = Value.ToString(DateFormat);
        }

        private static void OnValuePropertyProperty(DependencyObject dObj, DependencyPropertyChangedEventArgs args)
        {
            if (args.Property == ValueProperty || args.Property == DateFormatProperty)
            {
                var cntr = dObj as RFDateTextBlock;
                if (cntr != null)
                {
                    var dateFormat = cntr.DateFormat;
                    var value = cntr.Value;

                    // The same format rule as the Loaded handler, run here whenever Value or
                    // DateFormat changes after load as well.
                    if (cntr.AddPrefixText)
                        cntr.Text = string.Format("{0} {1}", cntr.PrefixText, value.ToString(dateFormat));
                    else
                        cntr.Text = value.ToString(dateFormat);
                }
            }
        }

        /// <summary>
        /// Returns the value unchanged; no coercion is applied.
        /// </summary>
        private static object OnCoerceValueProperty(DependencyObject dObj, object obj)
        {
            return obj;
        }

        public System.DateTime Value
        {
            get { return (System.DateTime)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string DateFormat
        {
            get { return GetValue(DateFormatProperty).ToString(); }
            set { SetValue(DateFormatProperty, value); }
        }

        public bool AddPrefixText { get; set; }

        public string PrefixText { get; set; }

    }
}
