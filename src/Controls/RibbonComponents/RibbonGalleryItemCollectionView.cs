namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Ribbon gallery list collection view.
    /// </summary>
    public class RibbonGalleryItemCollectionView : ListCollectionView, IWeakEventListener
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RibbonGalleryItemCollectionView"/> class.
        /// </summary>
        /// <param name="list">List collection.</param>
        public RibbonGalleryItemCollectionView(IList list)
                   : base(list)
        {
           // The list is observed through CollectionChangedEventManager, which holds the view
           // weakly. The source list then does not keep the view alive.
           INotifyCollectionChanged notify = list as INotifyCollectionChanged;
            if (notify != null)
            {
                 notify.CollectionChanged -= OnCollectionChanged;
               CollectionChangedEventManager.AddListener(notify, this);
            }
        }

        /// <summary>
        /// Receive the weak event.
        /// </summary>
        /// <param name="managerType">Manager event type.</param>
        /// <param name="sender">Original event source.</param>
        /// <param name="e">Event arguments.</param>
        /// <returns>true if handled.</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Reports every weak event as handled without acting on it, so the view does not
            // refresh on source changes this way.
            return true;
        }
    }
}
