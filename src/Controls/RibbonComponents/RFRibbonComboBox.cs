namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows;

    using global::Fluent;

    /// <summary>
    /// Ribbon combo box.
    /// </summary>
    public class RFRibbonComboBox : ComboBox
    {
        #region Static dependencies

        /// <summary>
        /// Drop down height.
        /// </summary>
        public static readonly DependencyProperty DropDownHeightProperty = DependencyProperty.Register(
            "DropDownHeight",
            typeof(double),
            typeof(RFRibbonComboBox),
            new UIPropertyMetadata(
                default(double),
                RFRibbonComboBox.OnDropDownHeightChanged));

        #endregion// End Static dependencies

        #region Fields.

        /// <summary>
        /// Holds the last selected item of the combo box.
        /// </summary>
        private object _lastSelectedItem;

        #endregion // End Fields.

        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="RFRibbonComboBox"/> class.
        /// </summary>
        public RFRibbonComboBox()
        {
            // Runs before the template is applied. The private field is read by name, so if it is
            // missing or not yet set, InternalGallery stays null and DropDownHeight has no effect.
            this.GetGallery();

            // Uses the base ComboBox style, because this subclass has no style of its own.
            this.SetResourceReference(StyleProperty, typeof(ComboBox));
          }

        #endregion// End Constructors.

        /// <summary>
        /// Gets the gallery of the combobox using reflection.
        /// </summary>
        private void GetGallery()
        {
            FieldInfo fieldInfo = typeof(ComboBox).GetField(
                "gallery",
                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);

            if (fieldInfo != null)
            {
                this.InternalGallery = fieldInfo.GetValue(this) as Gallery;
            }
        }

        #region Event handlers.

        /// <summary>
        /// Combobox selection changed.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event argument.</param>
        private void RFRibbonComboBox_SelectionChanged(object sender, EventArgs e)
        {
            if (!object.Equals(this.SelectedItem, this._lastSelectedItem))
            {
                this._lastSelectedItem = this.SelectedItem;
            }
        }
        #endregion // End Event handlers.

        /// <summary>
        /// Gets or sets the internal gallery of the combo box. 
        /// </summary>
        private Gallery InternalGallery
        {
            get;
            set;
        }

        /// <summary>
        /// Update drop down gallery the control when the height change.
        /// </summary>
        private void UpdateDropDownGallery()
        {
            if (this.InternalGallery != null)
            {
                this.InternalGallery.Height = this.DropDownHeight;
            }
        }

        /// <summary>
        /// Drop down height.
        /// </summary>
        public double DropDownHeight
        {
            get
            {
                return (double)GetValue(DropDownHeightProperty);
            }

            set
            {
                this.SetValue(DropDownHeightProperty, value);
            }
        }

        #region Event handler

        /// <summary>
        /// Triggers when drop down height changed.
        /// </summary>
        /// <param name="dObj">Original source which changed.</param>
        /// <param name="e">Event argument.</param>
        private static void OnDropDownHeightChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs e)
        {
            RFRibbonComboBox combo = dObj as RFRibbonComboBox;

            if (combo != null && !DesignerProperties.GetIsInDesignMode(combo))
            {
                // Only a positive, non-NaN height is applied. Zero, negative values and NaN leave
                // the gallery height unchanged.
                if (!double.IsNaN(combo.DropDownHeight) && combo.DropDownHeight > 0.0f)
                {
                    combo.UpdateDropDownGallery();
                }
            }
        }

        #endregion
    }
}
