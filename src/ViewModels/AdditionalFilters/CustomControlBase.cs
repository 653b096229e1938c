/*
 * Tab control base that, the first time each tab is selected, finds that tab's filter-set controls
 * and caches them by tab index, and lets a delegate veto leaving a tab. A tab change first passes
 * through Items.CurrentChanging, where OnCurrentViewChange may cancel it and restore the previous
 * tab. An accepted change then reaches the SelectionChanged handler, which records the new index,
 * calls SetupFilterSetControlList to fill FilterSetControlList, and raises the bubbling
 * AdditionalFilterViewChanged routed event. SkipEventSelectionChanged is shared by those handlers
 * and OnSelectionChanged so that this handler does not run again for changes it causes itself.
 * Validate and CurrentTabContentInfo read the cache, so a tab must have been selected once before
 * they can be used for it.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels.AdditionalFilters
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using VALNEVIK.Brivodex.RF.API.Reports.ViewModels.AdditionalFilters;
    using VALNEVIK.Brivodex.RF.Utilities;

    #endregion Using Directives

    public abstract class CustomControlBase : TabControl, ICustomControl
    {
        /// <summary>
        /// Bubbles, so any ancestor element can handle a tab change of this control. The args carry
        /// whether this change built the tab's cache entry, whether the tab holds SFL content, and
        /// the selected index.
        /// </summary>
        public static readonly RoutedEvent AdditionalFilterViewChangedRoutedEvent =
                EventManager.RegisterRoutedEvent("AdditionalFilterViewChanged"
                                                 , RoutingStrategy.Bubble
                                                 , typeof(AdditionalFilterViewChangedRoutedEventHandler)
                                                 , typeof(CustomControlBase));

        /// <summary>
        /// Initializes a new instance of the <see cref = "CustomControlBase" /> class.
        /// </summary>
        protected CustomControlBase()
        {
            // Keeps Items.CurrentItem in step with SelectedItem, which is what makes the
            // CurrentChanging handler below run on each tab change.
            this.IsSynchronizedWithCurrentItem = true;

            this.Items.CurrentChanging += (target, args) =>
            {
                // Changes that cannot be cancelled always go through. The first selection also
                // goes through, because PreviousSelectedIndex stays -1 until SelectionChanged has
                // run once.
                if (!args.IsCancelable || this.PreviousSelectedIndex == -1)
                {
                    return;
                }

                // Outside the SelectionChanged handler, the change goes ahead when no delegate is
                // set, or when the delegate returns true for the index being left. A false return
                // falls through to the cancel below. While the handler is running, every
                // cancelable change is cancelled.
                if (!this.SkipEventSelectionChanged)
                {
                    if (this.OnCurrentViewChange == null || this.OnCurrentViewChange(this.PreviousSelectedIndex) == true)
                    {
                        return;
                    }
                }

                // Besides cancelling the currency move, SelectedItem is set back to the last
                // accepted tab, so the visible selection returns there too.
                args.Cancel = true;
                this.SelectedItem = this.Items[this.PreviousSelectedIndex];
            };

            this.SelectionChanged += (target, args) =>
            {
                // SelectionChanged bubbles up from selectors nested inside a tab's content, such
                // as a ComboBox. Only events whose source is a TabControl are handled.
                if (!(args.Source is TabControl))
                {
                    return;
                }
                // Stays set for the whole handler, so OnSelectionChanged marks any nested
                // selection event as handled and CurrentChanging cancels any cancelable move. This
                // keeps the handler from re-entering.
                this.SkipEventSelectionChanged = true;

                // Stores the newly accepted index. At the next change it is the index passed to
                // OnCurrentViewChange, and the one restored if that change is cancelled.
                this.PreviousSelectedIndex = this.SelectedIndex;
                bool isNewlyLoaded;
                bool isSFL;
                // SetupFilterSetControlList returns the current SelectedIndex unchanged, so this
                // assignment keeps the same tab. Its out flags report whether a cache entry was
                // just created and whether the tab held SFL content.
                this.SelectedIndex = this.SetupFilterSetControlList(out isNewlyLoaded, out isSFL);

                this.RaiseAdditionalFilterViewChangedRoutedEvent(args, isNewlyLoaded, isSFL, this.SelectedIndex);

                this.SkipEventSelectionChanged = false;
            };
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // While the flag is set, the event is marked handled before the base class raises it.
            // Ordinary SelectionChanged handlers, including the one added in the constructor, are
            // then not invoked.
            e.Handled = this.SkipEventSelectionChanged;
            base.OnSelectionChanged(e);
        }

        public TabItem SelectedTab
        {
            get
            {
                // Null both when nothing is selected and when the selected item is not a TabItem,
                // as with data-bound items.
                return this.SelectedItem == null ? null : this.SelectedItem as TabItem;
            }
        }

        public event AdditionalFilterViewChangedRoutedEventHandler AdditionalFilterViewChanged
        {
            add { this.AddHandler(AdditionalFilterViewChangedRoutedEvent, value); }
            remove { this.RemoveHandler(AdditionalFilterViewChangedRoutedEvent, value); }
        }

        protected void RaiseAdditionalFilterViewChangedRoutedEvent(SelectionChangedEventArgs e
                                                                   , bool isNewlyLoaded
                                                                   , bool isSFL
                                                                   , int selectedIndex)
        {
            var newEventArgs = new AdditionalFilterViewChangedRoutedEventArgs(AdditionalFilterViewChangedRoutedEvent, this, isNewlyLoaded, isSFL, selectedIndex);
            this.RaiseEvent(newEventArgs);
        }

        /// <summary>Used to cache the use additional filter window of each tab</summary>
        private Dictionary<int, TabContentInfo> _FilterSetControlList;
        /// <summary>
        /// Keyed by tab position, not by TabItem. An entry is added the first time a tab's index is
        /// selected. The dictionary itself is created on first read.
        /// </summary>
        public Dictionary<int, TabContentInfo> FilterSetControlList
        {
            get
            {
                return this._FilterSetControlList ?? (this._FilterSetControlList = new Dictionary<int, TabContentInfo>());
            }
        }

        public TabContentInfo CurrentTabContentInfo
        {
            get
            {
                // Throws KeyNotFoundException when the selected index has no cache entry, for
                // example while nothing is selected (-1) or when the selected item is not a
                // TabItem.
                return this.FilterSetControlList[this.SelectedIndex];
            }
        }

        /// <summary>
        /// Receives the index of the tab being left. Returning false cancels the change and
        /// restores that tab.
        /// </summary>
        public delegate bool OnCurrentViewChangeDelegate(int changeFromViewIndex);

        /// <summary>
        /// A public delegate field, not an event: each assignment replaces any earlier handler, and
        /// null lets every change through.
        /// </summary>
        public OnCurrentViewChangeDelegate OnCurrentViewChange;

        /// <remarks>SFL</remarks>
        private const string UiNameSflButtonsBar = "PART_ButtonsBar";

        /// <summary>
        /// True only while the constructor's SelectionChanged handler is running.
        /// </summary>
        protected bool SkipEventSelectionChanged = false;

        /// <summary>
        /// -1 until the first handled selection. CurrentChanging lets every change through while it
        /// is -1.
        /// </summary>
        protected int PreviousSelectedIndex = -1;

        /// <summary>
        /// Builds the cache entry for the selected tab and returns that tab's index. For an SFL tab
        /// (content implementing ISFLControl), the content is replaced by the content of a newly
        /// created window of the type it names, and that window is stored as the tab's single
        /// filter-set control. Other tabs get the IFilterSetControl user controls found in their
        /// visual tree. Every early return leaves no entry and isNew false.
        /// </summary>
        private int SetupFilterSetControlList(out bool isNew, out bool isSFL)
        {
            isNew = false;
            isSFL = false;
            int selectedIndex = this.SelectedIndex;
            // Items that are not TabItems get no cache entry.
            TabItem tab = this.Items[selectedIndex] as TabItem;
            if (tab == null)
            {
                return selectedIndex;
            }

            List<IFilterSetControl> filterSetControlList = null;

            bool? isSelectedValuesContainsInactiveItem = null;

            // Unlike the branch below, this one does not check the cache. It runs whenever the tab
            // still holds the ISFLControl, and it replaces that content further down.
            if (tab.Content is ISFLControl)
            {

                isSFL = true;
                filterSetControlList = new List<IFilterSetControl>();
                // Activator.CreateInstance needs a public parameterless constructor on
                // WindowClass. The window is used only to obtain its content and is closed below.
                object newContent = Activator.CreateInstance((tab.Content as ISFLControl).WindowClass);
                Window window = newContent as Window;
                if (window == null)
                {
                    return selectedIndex;
                }
                
                ISFLWindow sflWindow = window as ISFLWindow;
                if (sflWindow == null)
                {
                    return selectedIndex;
                }

                // When the window still holds its content, that content is detached so it can be
                // given to the tab, since an element can have only one logical parent. In this
                // case the inactive-item default stays null.
                if (window.Content != null)
                {
                    //not yet been overridden in the child window
                    newContent = window.Content;
                    window.Content = null;
                }
                else
                {
                    isSelectedValuesContainsInactiveItem = sflWindow.IsSelectedValuesContainsInactiveItem;

                    // The inactive-item flag is read before the window's children are taken.
                    var childs = sflWindow.HijackVisualChilds();
                    // With no children yet, the window is moved one window size above and to the
                    // left of the screen origin and shown. The flag is read again, the children
                    // are taken a second time, and the window is hidden.
                    if (childs.Count == 0)
                    {
                        //in case it show / hide async
                        window.Top = -window.Height;
                        window.Left = -window.Width;
                        window.Show();

                        if (sflWindow.HasInactiveField)
                        {
                            //save default value as true because they might not actually open the filter
                            //so if this variable doesn't get set later it is set to true
                            isSelectedValuesContainsInactiveItem = true;
                        }
                        else
                        {
                            isSelectedValuesContainsInactiveItem = sflWindow.IsSelectedValuesContainsInactiveItem;
                        }
                        childs = sflWindow.HijackVisualChilds();
                        window.Hide();
                    }
                    // Whether the children were found before or after showing the window, exactly
                    // one is required, or ApplicationException is thrown.
                    if (childs.Count != 1)
                    {
                        throw new ApplicationException("SFL window content should be single child!");
                    }
                    newContent = childs[0];
                }

                window.Close();

                // The SFL window object itself becomes the tab's only filter-set control, so
                // Validate calls still reach it after the window is closed.
                filterSetControlList.Add(sflWindow);
                isNew = true;

                // A buttons bar named PART_ButtonsBar in the moved content is collapsed inside the
                // tab. The cast throws if the content is not a FrameworkElement.
                object SflButtonsBar = ((FrameworkElement)newContent).FindName(UiNameSflButtonsBar);
                if (SflButtonsBar != null && SflButtonsBar is FrameworkElement)
                {
                    (SflButtonsBar as FrameworkElement).Visibility = Visibility.Collapsed;
                }

                // The ISFLControl content is replaced here, so later selections of this tab no
                // longer see it.
                tab.Content = null;
                tab.Content = newContent;
            }
            else if (!(tab.Content is ISFLWindow)
                        && !this.FilterSetControlList.ContainsKey(selectedIndex))
            {

                // Non-SFL tabs are searched once, on their first selection, for UserControls in
                // the visual tree that implement IFilterSetControl, and the list may be empty.
                // Content that is itself an ISFLWindow is skipped and gets no entry.
                filterSetControlList = VisualTreeHelperEx.GetChildsByType<UserControl>((FrameworkElement)tab.Content, true)
                    .Where((child) => child is IFilterSetControl)
                    .Select((child) => child as IFilterSetControl)
                    .ToList();

                isNew = true;
            }

            if (isNew)
            {
                // SFLInactiveItemsDefaultState is set only for SFL tabs. It is null when the
                // window supplied its content directly, true when a shown window has an inactive
                // field, and otherwise the window's own flag.
                TabContentInfo info = new TabContentInfo(filterSetControlList);
                this.FilterSetControlList.Add(selectedIndex, info);
                if (isSFL)
                {
                    info.SFLInactiveItemsDefaultState = isSelectedValuesContainsInactiveItem;
                }
            }

            return selectedIndex;
        }

        /// <summary>
        /// Runs each cached control's Validate in order and stops at the first false. A tab whose
        /// list is null or empty passes. An index with no entry throws KeyNotFoundException.
        /// </summary>
        public bool Validate(int viewIndex)
        {
            bool isOK = true;
            List<IFilterSetControl> filterControlList = this.FilterSetControlList[viewIndex].FilterSetControlList;

            if (filterControlList != null && filterControlList.Count > 0)
            {
                foreach (IFilterSetControl filterControl in filterControlList)
                {
                    isOK &= filterControl.Validate();
                    if (!isOK)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        protected bool IsInDesignMode
        {
            get
            {
                return DesignerProperties.GetIsInDesignMode(this);
            }
        }

        /// <summary>
        /// Null when the item at index is not a TabItem.
        /// </summary>
        public TabItem Tab(int index)
        {
            return this.Items[index] as TabItem;
        }
    }

    #region AdditionalFilterViewChangedRoutedEventArgs

    /// <summary>
    /// Data for AdditionalFilterViewChanged. The three values are set only by the last constructor
    /// and cannot be changed from outside.
    /// </summary>
    public class AdditionalFilterViewChangedRoutedEventArgs : RoutedEventArgs
    {
        public AdditionalFilterViewChangedRoutedEventArgs()
        {
        }

        public AdditionalFilterViewChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        public AdditionalFilterViewChangedRoutedEventArgs(RoutedEvent routedEvent
                                           , object source)
            : base(routedEvent, source)
        {
        }

        public AdditionalFilterViewChangedRoutedEventArgs(RoutedEvent routedEvent
                                           , object source
                                           , bool isNewlyLoaded
                                           , bool isSFL
                                           , int selectedIndex)
            : this(routedEvent, source)
        {
            this.IsNewlyLoaded = isNewlyLoaded;
            this.IsSFL = isSFL;
            this.SelectedIndex = selectedIndex;
        }

        public bool IsNewlyLoaded { get; private set; }
        public bool IsSFL { get; private set; }
        public int SelectedIndex { get; private set; }
    }

    #endregion AdditionalFilterViewChangedRoutedEventArgs
}
