/*
 * A context menu that, each time it opens, takes the DataContext of the placement target's window,
 * records the mouse position there and appends items offered by a target implementing
 * IRFContextMenuProvider. Those merged items are removed on close and before the next merge, so
 * only the standard items stay between openings. When the DataContext is an
 * RFRibbonWindowViewModel, the Cut, Copy, Paste and Delete items are bound to its commands.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for RFContextMenu.xaml
    /// </summary>
    public partial class RFContextMenu
    {
        /// <summary>
        /// Holds the last provider's items so RemoveNonStanderdItems can take them out; it keeps
        /// its value when a later target offers none.
        /// </summary>
        private IEnumerable<MenuItem> _itemsToMerge;

        public FrameworkElement OwnerElement { get; set; }

        /// <summary>
        /// The mouse point on the placement target where the menu last opened.
        /// </summary>
        public Point OpenedAt { get; private set; }

        public RFContextMenu()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;

            Opened += RFContextMenuOpened;
            Closed += RFContextMenuClosed;
        }

        private void RFContextMenuClosed(object sender, RoutedEventArgs e)
        {
            RemoveNonStanderdItems();
        }

        private void RFContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // The DataContext is the view model of the ribbon window that holds the control or
            // surface the menu opens on.
            var window = PlacementTarget != null ? Window.GetWindow(PlacementTarget) : null;
            // When this changes the DataContext, OnDataContextChanged runs and rebinds the menu
            // commands if it is a ribbon window view model.
            if (window != null) DataContext = window.DataContext;
            if (PlacementTarget != null) OpenedAt = System.Windows.Input.Mouse.GetPosition(PlacementTarget);

            // Clears items merged by an earlier opening before merging for this target.
            RemoveNonStanderdItems();

            var contextMenuPovider = PlacementTarget as IRFContextMenuProvider;

            if (contextMenuPovider == null || !contextMenuPovider.HasContextMenuItems) return;

            _itemsToMerge = contextMenuPovider.ContextMenuItems;
            
            // Items already in the menu are skipped, so none is added twice.
            var newItems = from menuItem in _itemsToMerge
                           where !Items.Contains(menuItem)
                           select menuItem;
            foreach (var newItem in newItems)
            {
                Items.Add(newItem);
            }

        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = DataContext as Brivodex.RF.Core.Presentation.ViewModels.RFRibbonWindowViewModel;

            if (viewModel == null) return;

            mnuCut.Command = viewModel.CutCommand;
            mnuCopy.Command = viewModel.CopyCommand;
            mnuPaste.Command = viewModel.PasteCommand;
            // Paste from the menu puts the control where the menu opened (GetInsertionPoint).
            mnuPaste.CommandParameter = true;
            mnuDelete.Command = viewModel.DeleteCommand;
        }

        private void RemoveNonStanderdItems()
        {

            if (_itemsToMerge == null || !_itemsToMerge.Any()) return;
            foreach (var item in _itemsToMerge)
            {
                Items.Remove(item);
            }
        }
    }
}
