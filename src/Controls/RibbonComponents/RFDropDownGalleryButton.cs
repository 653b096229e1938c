namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls;
    using global::Fluent;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.ComponentModel;
    using System.Collections;
    using System;
    using System.Windows.Data;
    
    /// <summary>
    /// RF drop down gallery button.
    /// </summary>
    public class RFDropDownGalleryButton : RFRibbonDropDownButton
    {
        #region Fields.

        /// <summary>
        /// Check if window is found and events are attached to window
        /// </summary>
        private bool _hasWindowFound;

        #endregion //End Fields.

        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="RFDropDownGalleryButton"/> class.
        /// </summary>
        public RFDropDownGalleryButton()
        {
            // The gallery is created here and added as the only drop-down item. CleanObjects sets
            // it to null, so SelectedItem throws once the window has closed.
            this.Gallery = new RFRibbonGallery();

            // The gallery invokes this button's Command.
            this.Gallery.SetBinding(RFRibbonGallery.CommandProperty, new Binding("Command") { Source = this });
            this.Gallery.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            this.Gallery.SelectionChanged += this.OnGallerySelectionChanged;

            this.Items.Add(Gallery);

            // Loaded can fire more than once; the flag below makes sure the Closing handler is
            // attached only once.
            this.Loaded += RFDropDownGalleryButton_Loaded;
        }

        /// <summary>
        /// Find the window and add pivot for the closing event of the window to clean prperties.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event handler.</param>
        private void RFDropDownGalleryButton_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this._hasWindowFound)
            {
                Window win = Window.GetWindow(this);

                if (win != null)
                {
                    win.Closing += new CancelEventHandler(OnWindowClosing);
                    // Set only when a window is found, so a button first loaded outside a window
                    // attaches the Closing handler on a later Loaded.
                    _hasWindowFound = true;
                }
            }
        }

        /// <summary>
        /// Special event trigger for window closing event. Since this was created on the fly we need to make sure that we clean all 
        /// binding and internal properties
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Cancel events</param>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // A cancelled close keeps the gallery intact and the handler attached, so a later
            // close still cleans up.
            if (!e.Cancel)
            {
                this.CleanObjects();

                Window win = sender as Window;
                if (win != null)
                {
                    win.Closing -= new CancelEventHandler(OnWindowClosing);
                }
            }
        }

        /// <summary>
        /// Clean internal properties.
        /// </summary>
        protected virtual void CleanObjects()
        {
            // The order matters: bindings and the selection handler are removed first, so clearing
            // the selection below does not notify this button or the command.
            BindingOperations.ClearAllBindings(this.Gallery);
            BindingOperations.ClearAllBindings(this);
            this.Gallery.SelectionChanged -= this.OnGallerySelectionChanged;
            this.Gallery.SelectedItem = null;
            this.Gallery.Filters.Clear();

            IList sourceList = this.Gallery.ItemsSource as IList;
            if (sourceList != null)
            {
                // Items that implement IDisposable are disposed before the source list is cleared.
                // A source that is not an IList is only detached.
                foreach (object obj in sourceList)
                {
                    IDisposable dis = obj as IDisposable;

                    if (dis != null)
                    {
                        dis.Dispose();
                    }
                }

                sourceList.Clear();
            }

            this.Gallery.ItemsSource = null;

            this.Gallery.Items.Clear();
            this.Items.Clear();
            // No member that uses Gallery can be called after this point.
            this.Gallery = null;
        }

        #region Event handlers.

        /// <summary>
        /// Gallery selection changed.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">empty Event argument.</param>
        protected void OnGallerySelectionChanged(object sender, EventArgs e)
        {
            // The old value is always reported as null, so overrides cannot rely on e.OldValue.
            this.OnSelectedItemChanged(new DependencyPropertyChangedEventArgs(Selector.SelectedItemProperty, null, this.Gallery.SelectedItem));
        }
        #endregion//End Event Handler.

        #endregion //End Constructors.

        #region Properties.

        /// <summary>
        /// Change the view of the text box according to the selection inside the gallery.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return this.Gallery.SelectedItem;
            }

            set
            {
                this.Gallery.SelectedItem = value;
            }
        }

        /// <summary>
        /// Gets the gallery inside the drop down gallery button.
        /// </summary>
        protected Gallery Gallery
        {
            get;
            private set;
        }

        #endregion //End Properties.

        #region RF_Virtual_Methods
        /// <summary>
        /// Changes SelectedItem
        /// </summary>
        /// <param name="e">event args</param>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion //RF_Virtual_Methods
    }
}
