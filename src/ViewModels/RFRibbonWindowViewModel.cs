/*
 * Base view model for a ribbon window over a design workspace. It exposes lazily created ICommand
 * properties, routes keyboard shortcuts to some of them, mirrors the current selection's
 * formatting into bindable properties, and drives print preview and page setup. Editing and
 * formatting commands pass their command id and parameter to the workspace's IRFCommandService.
 * Preview, print and page commands act directly on the workspace's print view and its RFViewBase.
 * Two event handlers keep the ribbon state in sync: one runs on selection changes and one when the
 * workspace view loads. Both block the command service while they write properties and unblock it
 * afterwards.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels {
	using System;
	using System.Windows.Media;
	using System.Windows.Input;
	using System.ComponentModel;
	using System.Windows;
	using System.Collections.Generic;
	using System.Linq;

	using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
	using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
	using VALNEVIK.Brivodex.RF.API.Core.Services;
	using VALNEVIK.Brivodex.RF.API.Core.Commands;
	using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;
	using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
	using VALNEVIK.Brivodex.RF.API.Core.Views;
	using VALNEVIK.Brivodex.RF.Core.Presentation.Design.Commands;
	using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs;
	using VALNEVIK.Brivodex.RF.Core.Presentation.Views;

	using System.Printing;
	using System.Windows.Controls;
	using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;
	using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls;

	/// <summary>
	/// Abstract; subclasses supply the window and workspace through the protected constructor and
	/// can override the virtual handlers, the can-execute checks and RaisePropertyChangedEvent.
	/// </summary>
	public abstract class RFRibbonWindowViewModel : INotifyPropertyChanged {
		/// <summary>
		/// Fails fast with InvalidOperationException unless appWindow is a WPF Window and a
		/// workspace is given. The command and selection services are optional and may be null, so
		/// every later use of them is null-checked. The view's Loaded handler is attached only when
		/// the workspace view is an RFViewBase, so OnViewLoaded never runs for other view types.
		/// </summary>
		protected RFRibbonWindowViewModel(IRFApplicationWindow appWindow, IRFWorkspaceViewModel workspaceViewModel, bool isReadOnly) {
			// The Window check is needed because AddWindowHandlers and the page setup dialog's
			// Owner both cast ApplicationWindow to Window.
			if (appWindow == null || !(appWindow is Window)) {
				throw new InvalidOperationException("Valid App window must be provided.");
			}
			if (workspaceViewModel == null) {
				throw new InvalidOperationException("Valid Workspace must be provided.");
			}
			IsReadOnly = isReadOnly;

			ApplicationWindow = appWindow;
			// Must follow the ApplicationWindow assignment, because AddWindowHandlers reads that
			// property.
			AddWindowHandlers();

			WorkspaceViewModel = workspaceViewModel;
			CommandService = WorkspaceViewModel.GetService(typeof(IRFCommandService)) as IRFCommandService;
			SelectionService = workspaceViewModel.GetService(typeof(IRFComponentSelectionService)) as IRFComponentSelectionService;
			if (SelectionService != null) {
				// From here on, every selection change refreshes the formatting properties through
				// OnSelectionServiceSelectionChanged.
				SelectionService.SelectionChanged += this.OnSelectionServiceSelectionChanged;
			}

			RFViewBase workspaceView = workspaceViewModel.View as RFViewBase;
			if (workspaceView != null) {
				workspaceView.Loaded += this.OnViewLoaded;
			}

		}

		/// <summary>
		/// Hooks the window's tunnelling PreviewKeyDown so shortcuts are seen before the focused
		/// control handles the key.
		/// </summary>
		private void AddWindowHandlers() {
			Window window = this.ApplicationWindow as Window;
			if (window != null) {
				// Removing the handler before adding it keeps it attached at most once, even if
				// this method runs again.
				window.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(this.OnAppWindow_PreviewKeyDown);
				window.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.OnAppWindow_PreviewKeyDown);
			}
		}

		/// <summary>
		/// Returns true only when a selection service exists, the event source is a
		/// DependencyObject, and every selected FrameworkElement lies inside the source's tree.
		/// Selected components that are not FrameworkElements are ignored, and an empty selection
		/// yields true. For example, with one element selected in the design surface, a key pressed
		/// in a part of the window that does not contain it returns false, so the shortcut is not
		/// applied to that selection.
		/// </summary>
		private bool IsValidSource(DependencyObject source) {
			if (this.SelectionService == null || source == null) {
				return false;
			}

			bool valid = true;
			var selection = SelectionService.SelectedComponents().OfType<FrameworkElement>();
			foreach (FrameworkElement element in selection) {
				valid = valid && element.IsDescendantOf(source);
			}
			return valid;
		}



		/// <summary>
		/// Turns Ctrl+C/X/V/A and Delete into the matching ribbon commands. Each is executed only
		/// if its CanExecute approves the same RFCommandParam. e.Handled is never set here, so the
		/// key event keeps routing to the focused control afterwards.
		/// </summary>
		private void OnAppWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
			// Shortcuts are ignored unless the key came from an element that contains the whole
			// selection.
			if (!IsValidSource(e.Source as DependencyObject)) {
				return;
			}

			// Exact comparison: Ctrl together with Shift or Alt matches none of these branches.
			if (Keyboard.Modifiers == ModifierKeys.Control) {
				if (e.Key == Key.C) {
					var param = new RFCommandParam(RFRibbonCommandName.Copy, null);
					if (this.CopyCommand.CanExecute(param)) {
						this.CopyCommand.Execute(param);
					}
				} else if (e.Key == Key.X) {
					var param = new RFCommandParam(RFRibbonCommandName.Cut, null);
					if (this.CutCommand.CanExecute(param)) {
						this.CutCommand.Execute(param);
					}
				} else if (e.Key == Key.V) {
					var param = new RFCommandParam(RFRibbonCommandName.Paste, null);
					if (this.PasteCommand.CanExecute(param)) {
						this.PasteCommand.Execute(param);
					}
				} else if (e.Key == Key.A) {
					var param = new RFCommandParam(RFRibbonCommandName.SelectAll, null);
					if (this.SelectAllCommand.CanExecute(param)) {
						this.SelectAllCommand.Execute(param);
					}
				}
			}
			// Delete is tested separately from the Ctrl block and regardless of modifiers.
			if (e.Key == Key.Delete) {

				// OriginalSource is the element that actually received the key, so a control that
				// is editing text keeps Delete for itself.
				var editableParent = e.OriginalSource as IEditibaleControl;

				if ((editableParent != null) && (editableParent.IsEditing)) {
					// return, when user is editing
					return;

				}

				var param = new RFCommandParam(RFRibbonCommandName.Delete, null);
				if (this.DeleteCommand.CanExecute(param)) {
					this.DeleteCommand.Execute(param);
				}
			}

		}

		/// <summary>
		/// Set once in the constructor and never null afterwards; the preview, print and page
		/// handlers rely on it without checking.
		/// </summary>
		protected IRFWorkspaceViewModel WorkspaceViewModel {
			get;
			private set;
		}
		bool _isReadOnly;
		/// <summary>
		/// Fixed at construction; the private setter still raises change notification for bindings.
		/// </summary>
		public bool IsReadOnly {
			get { return _isReadOnly; }
			private set {
				_isReadOnly = value;
				RaisePropertyChangedEvent("IsReadOnly");
			}
		}
		protected IRFCommandService CommandService {
			get;
			private set;
		}

		protected IRFComponentSelectionService SelectionService {
			get;
			private set;
		}

		protected IRFApplicationWindow ApplicationWindow {
			get;
			private set;
		}

		/// <summary>
		/// Called when Command Name could not be found.
		/// </summary>
		/// <param name="commandParam"></param>
		protected void OnVoidCommandExecuted(RFCommandParam commandParam) {
		}


		/// <summary>
		/// Shared execute handler for most ribbon commands: forwards the command id and parameter
		/// to the command service. It does nothing if no service was found.
		/// </summary>
		protected virtual void OnRFCommandExecuted(RFCommandParam commandParam) {
			if (this.CommandService != null) {
				this.CommandService.ExecuteRFCommand(commandParam.CommandId, commandParam.Parameter);
			}
		}

		/// <summary>
		/// Reports false when there is no command service, which disables every command built on
		/// it.
		/// </summary>
		protected virtual bool CanRFCommandExecute(RFCommandParam commandParam) {
			return (this.CommandService != null && this.CommandService.CanRFCommandExecute(commandParam.CommandId, commandParam.Parameter));
		}


		/// <summary>
		/// Closes the owning application window; the exit command can always execute.
		/// </summary>
		protected virtual void OnExitCommandExecuted(RFCommandParam commandParam) {
			if (this.ApplicationWindow != null) {
				this.ApplicationWindow.Close();
			}
		}

		protected virtual bool CanExitCommandExecute(RFCommandParam commandParam) {
			return true;
		}


		// Preview Command Handlers start
		protected IRFPrintView RFPrintView {
			// Re-read from the workspace on every access rather than cached, so it reflects
			// whatever print view the workspace currently holds.
			get {
				return WorkspaceViewModel.PrintView;
			}
		}
		/// <summary>
		/// The preview execute handlers below do not check RFPrintView for null. They depend on the
		/// paired can-execute checks, which all do.
		/// </summary>
		private void PreviewZoomTo100_CommandExecuted(RFCommandParam commandParm) {
			RFPrintView.Zoom = 100;
		}
		private void PreviewIncreaseZoom_CommandExecuted(RFCommandParam commandParm) {
			RFPrintView.IncreaseZoom();
		}
		private void PreviewPageWidthMode_CommandExecuted(RFCommandParam commandParm) {
			RFPrintView.FitToWidth();
		}
		private void PreviewTwoPagesMode_CommandExecuted(RFCommandParam commandParm) {
			// Fits two pages across the preview; the one-page handler below passes 1.
			RFPrintView.FitToMaxPagesAcross(2);
		}
		private void PreviewOnePageMode_CommandExecuted(RFCommandParam commandParm) {
			RFPrintView.FitToMaxPagesAcross(1);
		}
		private void PreviewNavigateToNextPage_CommandExecuted(RFCommandParam commandParm) {
			if (RFPrintView.CanGoToNextPage) {
				RFPrintView.NextPage();
			}
		}
		private void PreviewNavigateToPreviousPage_CommandExecuted(RFCommandParam commandParm) {
			if (RFPrintView.CanGoToPreviousPage) {
				RFPrintView.PreviousPage();
			}
		}

		/// <summary>
		/// Shows the preview first, then prints through the print view with a PrintTicket built
		/// from the view's current orientation and media size. It does nothing when the workspace
		/// view is not an RFViewBase.
		/// </summary>
		protected virtual void OnPrint_CommandExecuted(RFCommandParam commandParm) {
			var rfView = WorkspaceViewModel.View as RFViewBase;
			if (rfView != null) {
				WorkspaceViewModel.ShowPreview();
				var printTicket = new PrintTicket() {
					PageOrientation = rfView.Orientation,
					PageMediaSize = rfView.PageMediaSize
				};
				RFPrintView.Print(printTicket);
			}
		}

		/// <summary>
		/// Opens the page setup dialog, seeded with the view's current orientation, media size and
		/// margin, and owned by the application window. On OK it applies only the parts the dialog
		/// reports as changed, in the order margin, size, orientation. It first updates the
		/// matching Selected* property and then calls the setter handler directly, so the command's
		/// can-execute check is bypassed. Each setter refreshes the preview when it changes
		/// something, so one OK can refresh it up to three times.
		/// </summary>
		private void PageSetupDialogCommand_CommandExecuted(RFCommandParam commandParm) {
			var rfView = WorkspaceViewModel.View as RFViewBase;
			if (rfView == null) {
				return;
			}

			var param = new PageSetupInfo() {
				Orientation = rfView.Orientation,
				MediaSize = rfView.PageMediaSize,
				PageMargin = rfView.PageMargin
			};
			var dialog = new RFPrintPageSetupDialog(CommandService, param) {
				Owner = this.ApplicationWindow as Window
			};
			var result = dialog.ShowDialog();

			// ShowDialog returns bool?; a null result is treated like Cancel.
			if (result ?? false) {
				if (param.HasMarginChanged) {
					// Converts the dialog's margins into an RFPageMargin matched against the known
					// PageMargins. A result named Custom turns on the custom-margin entry.
					var rfMargin = new Thickness(param.LeftMargin, param.TopMargin, param.RightMargin, param.BottomMargin).ToRFPageMarginFromCmBasedThickness(this.PageMargins);
					if (rfMargin.Name == PageMarginName.Custom) {
						HasCustomPageMargin = true;
					}
					SelectedPageMargin = rfMargin;
					SetPageMargin_CommandExecuted(new RFCommandParam(RFRibbonCommandName.SetPageMargin, SelectedPageMargin));
				}
				if (param.HasPageSizeChanged) {
					// Both dimensions are required; if either is null, the size change is skipped.
					if (param.PageWidth != null && param.PageHeight != null) {
						var localPageSize = new Size(param.PageWidth.Value, param.PageHeight.Value).ToPageMediaSizeFromCmBasedSize(this.PageSizes);
						// A size that matches no known name comes back as Unknown. It is kept in
						// CustomPageMediaSize and flagged as custom.
						if (
								(localPageSize.PageMediaSizeName != null) &&
								(localPageSize.PageMediaSizeName == PageMediaSizeName.Unknown)) {
							HasCustomPageSize = true;
							CustomPageMediaSize = localPageSize;
						}
						// SingleOrDefault gives null when no listed size has this name, and throws
						// if several do.
						SelectedPageSize = PageSizes.SingleOrDefault(ps => ps.PageMediaSizeName == localPageSize.PageMediaSizeName);
						SetPageSize_CommandExecuted(new RFCommandParam(RFRibbonCommandName.SetPageSize, localPageSize));
					}
				}
				if (param.HasOrientaionChanged) {
					// The dialog reports a landscape flag only, so any other state becomes
					// Portrait.
					var pageOrientation = param.IsLandscape ? PageOrientation.Landscape : PageOrientation.Portrait;

					SelectedPageOrientation = pageOrientation;
					SetPageOrientation_CommandExecuted(new RFCommandParam(RFRibbonCommandName.SetPageOrientation, pageOrientation));
				}

			}
		}

		/// <summary>
		/// Applies an RFPageMargin to the view and refreshes the preview. Any other parameter type
		/// is ignored. A margin whose Value equals the view's current PageMargin returns early, so
		/// no preview rebuild happens for a no-op.
		/// </summary>
		private void SetPageMargin_CommandExecuted(RFCommandParam commandParm) {
			var rfView = WorkspaceViewModel.View as RFViewBase;
			if (rfView != null) {
				var rfMargin = commandParm.Parameter as RFPageMargin;
				if (rfMargin == null) {
					return;
				}
				if (rfMargin.Value == rfView.PageMargin) {
					return;
				}

				rfView.SetPageMargin(rfMargin);
				if (WorkspaceViewModel != null) {
					WorkspaceViewModel.ShowPreview();
				}
			}
		}

		/// <summary>
		/// Accepts a PageOrientation value or its name as a string, because the parameter is
		/// converted with ToString and parsed case-insensitively, e.g. "landscape" or
		/// PageOrientation.Landscape. The TryParse result is not checked: on failure the enum's
		/// zero value is used. The view is updated and the preview refreshed only when the
		/// orientation differs.
		/// </summary>
		private void SetPageOrientation_CommandExecuted(RFCommandParam commandParm) {
			var rfView = WorkspaceViewModel.View as RFViewBase;
			if (rfView != null && commandParm.Parameter != null) {

				PageOrientation pageOrientation;
				Enum.TryParse<PageOrientation>(commandParm.Parameter.ToString(), true, out pageOrientation);

				if (pageOrientation == rfView.Orientation) {
					return;
				}

				rfView.Orientation = pageOrientation;
				if (WorkspaceViewModel != null) {
					WorkspaceViewModel.ShowPreview();
				}
			}
		}

		/// <summary>
		/// Applies a PageMediaSize parameter to the view and refreshes the preview. Only
		/// PageMediaSizeName is compared with the view's current size to decide whether anything
		/// changed.
		/// </summary>
		private void SetPageSize_CommandExecuted(RFCommandParam commandParm) {
			var rfView = WorkspaceViewModel.View as RFViewBase;
			if (rfView == null) {
				return;
			}

			var pageMediaSize = commandParm.Parameter as PageMediaSize;
			if (pageMediaSize != null) {
				if (pageMediaSize.PageMediaSizeName == rfView.PageMediaSize.PageMediaSizeName) {
					return;
				}

				rfView.PageMediaSize = pageMediaSize;
				if (WorkspaceViewModel != null) {
					WorkspaceViewModel.ShowPreview();
				}
			}

		}

		/// <summary>
		/// Printing is allowed under the same conditions as the page and zoom commands.
		/// </summary>
		protected virtual bool CanPrint_CommandExecute(RFCommandParam commandParam) {
			return this.CanPrintPreview_CommandExecute(commandParam);
		}

		/// <summary>
		/// True only when a print view exists, has pages and reports a valid document. The page
		/// setup, margin, orientation, size and most zoom commands share this check.
		/// </summary>
		private bool CanPrintPreview_CommandExecute(RFCommandParam commandParam) {
			if ((RFPrintView != null) && (RFPrintView.HasPages) && (RFPrintView.HasValidDocument)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// The zoom-in and page navigation checks also need pages, plus the print view's own
		/// capability flag.
		/// </summary>
		private bool CanPreview_IncreseZoom_CommandExecute(RFCommandParam commandParam) {
			return (RFPrintView != null && RFPrintView.HasPages && RFPrintView.CanIncreaseZoom);
		}

		private bool CanPreviewNavigateToNextPage_CommandExecute(RFCommandParam commandParam) {
			return (RFPrintView != null && RFPrintView.HasPages && RFPrintView.CanGoToNextPage);
		}

		private bool CanPreviewNavigateToPreviousPage_CommandExecute(RFCommandParam commandParam) {
			return (RFPrintView != null && RFPrintView.HasPages && RFPrintView.CanGoToPreviousPage);
		}

		/// <summary>
		/// Exit Command
		/// </summary>
		private RFCommand _exitCommand;

		/// <summary>
		/// Every command property follows one pattern. The RFCommand is created on first read and
		/// cached in its field, so all bindings share one instance, pairing a ribbon command name
		/// with an execute handler and a can-execute check.
		/// </summary>
		public ICommand ExitCommand {
			get {
				return _exitCommand ?? (_exitCommand = new RFCommand(RFRibbonCommandName.Exit, OnExitCommandExecuted, CanExitCommandExecute));
			}
		}

		private RFCommand _printCommand;
		public ICommand PrintCommand {
			get {
				return _printCommand ?? (_printCommand = new RFCommand(RFRibbonCommandName.Print, OnPrint_CommandExecuted, CanPrint_CommandExecute));
			}
		}

		private RFCommand _cutCommand;
		public ICommand CutCommand {
			get {
				// Cut, Copy, Paste, Delete and SelectAll pass an extra true to RFCommand, which
				// the insert and formatting commands below do not.
				return _cutCommand ?? (_cutCommand = new RFCommand(RFRibbonCommandName.Cut, OnRFCommandExecuted, CanRFCommandExecute, true));
			}
		}

		private RFCommand _copyCommand;

		public ICommand CopyCommand {
			get {
				return _copyCommand ?? (_copyCommand = new RFCommand(RFRibbonCommandName.Copy, OnRFCommandExecuted, CanRFCommandExecute, true));
			}
		}

		private RFCommand _pasteCommand;
		public ICommand PasteCommand {
			get {
				return _pasteCommand ?? (_pasteCommand = new RFCommand(RFRibbonCommandName.Paste, OnRFCommandExecuted, CanRFCommandExecute, true));
			}
		}

		private RFCommand _deleteCommand;
		public ICommand DeleteCommand {
			get {
				return _deleteCommand ?? (_deleteCommand = new RFCommand(RFRibbonCommandName.Delete, OnRFCommandExecuted, CanRFCommandExecute, true));
			}
		}

		private RFCommand _SelectAllCommand;
		public ICommand SelectAllCommand {
			get {
				return _SelectAllCommand ?? (_SelectAllCommand = new RFCommand(RFRibbonCommandName.SelectAll, OnRFCommandExecuted, CanRFCommandExecute, true));
			}
		}

		private RFCommand _insertFieldsCommand;
		public ICommand InsertFieldsCommand {
			get {
				return _insertFieldsCommand ?? (_insertFieldsCommand = new RFCommand(RFRibbonCommandName.InsertField, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _insertPictureCommand;
		public ICommand InsertPictureCommand {
			get {
				return _insertPictureCommand ?? (_insertPictureCommand = new RFCommand(RFRibbonCommandName.InsertPicture, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _insertTextBoxCommand;
		public ICommand InsertTextBoxCommand {
			get {
				return _insertTextBoxCommand ?? (_insertTextBoxCommand = new RFCommand(RFRibbonCommandName.InsertTextBox, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _insertShapeCommand;
		public ICommand InsertShapeCommand {
			get {
				return _insertShapeCommand ?? (_insertShapeCommand = new RFCommand(RFRibbonCommandName.InsertShape, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setFontNameCommand;
		public ICommand SetFontNameCommand {
			get {
				return _setFontNameCommand ?? (_setFontNameCommand = new RFCommand(RFRibbonCommandName.SetFontName, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setFontSizeCommand;
		public ICommand SetFontSizeCommand {
			get {
				return _setFontSizeCommand ?? (_setFontSizeCommand = new RFCommand(RFRibbonCommandName.SetFontSize, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setForegroundColorCommand;
		public ICommand SetForegroundColorCommand {
			get {
				return _setForegroundColorCommand ?? (_setForegroundColorCommand = new RFCommand(RFRibbonCommandName.SetForegroundColor, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setBackgroundColorCommand;
		public ICommand SetBackgroundColorCommand {
			get {
				return _setBackgroundColorCommand ?? (_setBackgroundColorCommand = new RFCommand(RFRibbonCommandName.SetBackgroundColor, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setBorderColorCommand;
		public ICommand SetBorderColorCommand {
			get {
				return _setBorderColorCommand ?? (_setBorderColorCommand = new RFCommand(RFRibbonCommandName.SetBorderColor, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setTextBoldCommand;
		public ICommand SetTextBoldCommand {
			get {
				return _setTextBoldCommand ?? (_setTextBoldCommand = new RFCommand(RFRibbonCommandName.SetTextBold, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setTextItalicsCommand;
		public ICommand SetTextItalicsCommand {
			get {
				return _setTextItalicsCommand ?? (_setTextItalicsCommand = new RFCommand(RFRibbonCommandName.SetTextItalics, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setTextUnderLineCommand;
		public ICommand SetTextUnderLineCommand {
			get {
				return _setTextUnderLineCommand ?? (_setTextUnderLineCommand = new RFCommand(RFRibbonCommandName.SetTextUnderLine, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setTextLeftAlignedCommand;
		public ICommand SetTextLeftAlignedCommand {
			get {
				return _setTextLeftAlignedCommand ?? (_setTextLeftAlignedCommand = new RFCommand(RFRibbonCommandName.SetTextLeftAligned, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setTextCentreAlignedCommand;
		public ICommand SetTextCentreAlignedCommand {
			get {
				return _setTextCentreAlignedCommand ?? (_setTextCentreAlignedCommand = new RFCommand(RFRibbonCommandName.SetTextCentreAligned, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setTextRightAlignedCommand;
		public ICommand SetTextRightAlignedCommand {
			get {
				return _setTextRightAlignedCommand ?? (_setTextRightAlignedCommand = new RFCommand(RFRibbonCommandName.SetTextRightAligned, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setBorderWeightCommand;
		public ICommand SetBorderWeightCommand {
			get {
				return _setBorderWeightCommand ?? (_setBorderWeightCommand = new RFCommand(RFRibbonCommandName.SetBorderWeight, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}


		private RFCommand _setOrderCommand;
		public ICommand SetOrderCommand {
			get {
				// Execution goes to OnVoidCommandExecuted, whose body is empty. Invoking this
				// command therefore does nothing, while its enabled state still follows the
				// command service. SetAlignmentsCommand below works the same way.
				return _setOrderCommand ?? (_setOrderCommand = new RFCommand(RFRibbonCommandName.SetOrder, OnVoidCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setOrderBringForwardCommand;
		public ICommand SetOrderBringForwardCommand {
			get {
				return _setOrderBringForwardCommand ?? (_setOrderBringForwardCommand = new RFCommand(RFRibbonCommandName.SetOrderBringForward, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setOrderBringToFrontCommand;
		public ICommand SetOrderBringToFrontCommand {
			get {
				return _setOrderBringToFrontCommand ?? (_setOrderBringToFrontCommand = new RFCommand(RFRibbonCommandName.SetOrderBringToFront, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setOrderSendBackwardCommand;
		public ICommand SetOrderSendBackwardCommand {
			get {
				return _setOrderSendBackwardCommand ?? (_setOrderSendBackwardCommand = new RFCommand(RFRibbonCommandName.SetOrderSendBackward, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setOrderSendToBackCommand;
		public ICommand SetOrderSendToBackCommand {
			get {
				return _setOrderSendToBackCommand ?? (_setOrderSendToBackCommand = new RFCommand(RFRibbonCommandName.SetOrderSendToBack, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignmnets;
		public ICommand SetAlignmentsCommand {
			get {
				return _setAlignmnets ?? (_setAlignmnets = new RFCommand(RFRibbonCommandName.SetAlignments, OnVoidCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignBottomCommand;
		public ICommand SetAlignBottomCommand {
			get {
				return _setAlignBottomCommand ?? (_setAlignBottomCommand = new RFCommand(RFRibbonCommandName.SetAlignBottom, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignCentreCommand;
		public ICommand SetAlignCentreCommand {
			get {
				return _setAlignCentreCommand ?? (_setAlignCentreCommand = new RFCommand(RFRibbonCommandName.SetAlignCentre, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignLeftCommand;
		public ICommand SetAlignLeftCommand {
			get {
				return _setAlignLeftCommand ?? (_setAlignLeftCommand = new RFCommand(RFRibbonCommandName.SetAlignLeft, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignMiddleCommand;
		public ICommand SetAlignMiddleCommand {
			get {
				return _setAlignMiddleCommand ?? (_setAlignMiddleCommand = new RFCommand(RFRibbonCommandName.SetAlignMiddle, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignTopCommand;
		public ICommand SetAlignTopCommand {
			get {
				return _setAlignTopCommand ?? (_setAlignTopCommand = new RFCommand(RFRibbonCommandName.SetAlignTop, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _setAlignRightCommand;
		public ICommand SetAlignRightCommand {
			get {
				return _setAlignRightCommand ?? (_setAlignRightCommand = new RFCommand(RFRibbonCommandName.SetAlignRight, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _arrangeHorizontalPositionCommand;
		public ICommand ArrangeHorizontalPositionCommand {
			get {
				return _arrangeHorizontalPositionCommand ?? (_arrangeHorizontalPositionCommand = new RFCommand(RFRibbonCommandName.ArrangeHorizontal, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}

		private RFCommand _arrangeVerticalPositionCommand;
		public ICommand ArrangeVerticalPositionCommand {
			get {
				return _arrangeVerticalPositionCommand ?? (_arrangeVerticalPositionCommand = new RFCommand(RFRibbonCommandName.ArrangeVertical, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}


		private RFCommand _setPageBackgroundColorCommand;
		public ICommand SetPageBackgroundColorCommand {
			get {
				return _setPageBackgroundColorCommand ?? (_setPageBackgroundColorCommand = new RFCommand(RFRibbonCommandName.SetPageBackgroundColor, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}
		private RFCommand _setSetPageWatermarkCommand;
		public ICommand SetPageWatermarkCommand {
			get {
				return _setSetPageWatermarkCommand ?? (_setSetPageWatermarkCommand = new RFCommand(RFRibbonCommandName.SetPageWaterMark, OnRFCommandExecuted, CanRFCommandExecute));
			}
		}
		private RFCommand _pageSetupDialogCommand;
		public ICommand PageSetupDialogCommand {
			get {
				// This and the following page and zoom commands are handled locally against the
				// view and print view, not forwarded to the command service.
				return _pageSetupDialogCommand ?? (_pageSetupDialogCommand = new RFCommand(RFRibbonCommandName.ShowPageSetupDialog, this.PageSetupDialogCommand_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _setPageMarginCommand;
		public ICommand SetPageMarginCommand {
			get {
				return _setPageMarginCommand ?? (_setPageMarginCommand = new RFCommand(RFRibbonCommandName.SetPageMargin, this.SetPageMargin_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _setPageOrientationCommand;
		public ICommand SetPageOrientationCommand {
			get {
				return _setPageOrientationCommand ?? (_setPageOrientationCommand = new RFCommand(RFRibbonCommandName.SetPageOrientation, this.SetPageOrientation_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _setPageSizeCommand;
		public ICommand SetPageSizeCommand {
			get {
				return _setPageSizeCommand ?? (_setPageSizeCommand = new RFCommand(RFRibbonCommandName.SetPageSize, this.SetPageSize_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _incresePageZoomCommand;
		public ICommand IncresePageZoomCommand {
			get {
				return _incresePageZoomCommand ?? (_incresePageZoomCommand = new RFCommand(RFRibbonCommandName.IncreasePageZoom, this.PreviewIncreaseZoom_CommandExecuted, CanPreview_IncreseZoom_CommandExecute));
			}
		}
		private RFCommand _setZoomToOnePageCommand;
		public ICommand SetZoomToOnePageCommand {
			get {
				return _setZoomToOnePageCommand ?? (_setZoomToOnePageCommand = new RFCommand(RFRibbonCommandName.SetZoomToOnePage, this.PreviewOnePageMode_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _setZoomToTwoPagesCommand;
		public ICommand SetZoomToTwoPagesCommand {
			get {
				return _setZoomToTwoPagesCommand ?? (_setZoomToTwoPagesCommand = new RFCommand(RFRibbonCommandName.SetZoomToTwoPages, this.PreviewTwoPagesMode_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _setZoomToPageWidthCommand;
		public ICommand SetZoomToPageWidthCommand {
			get {
				return _setZoomToPageWidthCommand ?? (_setZoomToPageWidthCommand = new RFCommand(RFRibbonCommandName.SetZoomToPageWidth, this.PreviewPageWidthMode_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _setZoomTo100PercentCommand;
		public ICommand SetZoomTo100PercentCommand {
			get {
				return _setZoomTo100PercentCommand ?? (_setZoomTo100PercentCommand = new RFCommand(RFRibbonCommandName.SetZoomTo100Percent, this.PreviewZoomTo100_CommandExecuted, this.CanPrintPreview_CommandExecute));
			}
		}
		private RFCommand _navigateToNextPageCommand;
		public ICommand NavigateToNextPageCommand {
			get {
				return _navigateToNextPageCommand ?? (_navigateToNextPageCommand = new RFCommand(RFRibbonCommandName.GoToNextPage, this.PreviewNavigateToNextPage_CommandExecuted, this.CanPreviewNavigateToNextPage_CommandExecute));
			}
		}
		private RFCommand _navigateToPreviousPageCommand;
		public ICommand NavigateToPreviousPageCommand {
			get {
				return _navigateToPreviousPageCommand ?? (_navigateToPreviousPageCommand = new RFCommand(RFRibbonCommandName.GoToPreviousPage, this.PreviewNavigateToPreviousPage_CommandExecuted, this.CanPreviewNavigateToPreviousPage_CommandExecute));
			}
		}

		List<FontFamily> _fontNames;
		/// <summary>
		/// System font families sorted by their Source name, built once on first access and then
		/// reused.
		/// </summary>
		public IEnumerable<FontFamily> FontNames {
			get {
				if (_fontNames == null) {
					_fontNames = new List<FontFamily>(Fonts.SystemFontFamilies.OrderBy(f => f.Source));
				}
				return _fontNames;
			}
		}

		IEnumerable<double> _fontSizes;
		/// <summary>
		/// A fixed list of 15 point sizes, from 8 to 72, for the font size picker.
		/// </summary>
		public IEnumerable<double> FontSizes {
			get {
				if (_fontSizes == null) {
					double[] source = new double[] {
					 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 72
				};
					_fontSizes = source.AsEnumerable();
				}
				return _fontSizes;
			}
		}

		/// <summary>
		/// Null when there is no command service; otherwise the toolbox service that the command
		/// service exposes.
		/// </summary>
		public IRFToolBoxService ToolBoxService {
			get {
				if (CommandService == null) {
					return null;
				}
				return CommandService.ToolBoxSrv;
			}
		}

		bool _allBold;
		/// <summary>
		/// The text-state flags below are written by OnSelectionServiceSelectionChanged. Setting
		/// them raises PropertyChanged even when the value is unchanged, except AllRightAligned,
		/// which returns early on an equal value.
		/// </summary>
		public bool AllBold {
			get { return _allBold; }
			set {
				_allBold = value;
				RaisePropertyChangedEvent("AllBold");
			}
		}
		bool _allItelics;
		public bool AllItelics {
			get { return _allItelics; }
			set {
				_allItelics = value;
				RaisePropertyChangedEvent("AllItelics");
			}
		}
		bool _allUnderLine;
		public bool AllUnderLine {
			get { return _allUnderLine; }
			set {
				_allUnderLine = value;
				RaisePropertyChangedEvent("AllUnderLine");
			}
		}
		bool _allLeftAligned;
		public bool AllLeftAligned {
			get { return _allLeftAligned; }
			set {
				_allLeftAligned = value;
				RaisePropertyChangedEvent("AllLeftAligned");
			}
		}
		bool _allCentertAligned;
		public bool AllCentreAligned {
			get { return _allCentertAligned; }
			set {
				_allCentertAligned = value;
				RaisePropertyChangedEvent("AllCentreAligned");
			}
		}
		bool _allRightAligned;
		public bool AllRightAligned {
			get { return _allRightAligned; }
			set {
				if (_allRightAligned == value) {
					return;
				}
				_allRightAligned = value;
				RaisePropertyChangedEvent("AllRightAligned");
			}
		}

		string _font;
		public string ControlFontFamily {
			get { return _font; }
			set {
				_font = value;
				RaisePropertyChangedEvent("ControlFontFamily");
			}
		}

		double? _fontSize;
		/// <summary>
		/// Zero rather than null when the selection has mixed sizes or none; see
		/// OnSelectionServiceSelectionChanged.
		/// </summary>
		public double? ControlFontSize {
			get { return _fontSize; }
			set {
				_fontSize = value;
				RaisePropertyChangedEvent("ControlFontSize");
			}
		}

		Color? _textForeground;
		public Color? TextForeground {
			get { return _textForeground; }
			set {
				_textForeground = value;
				RaisePropertyChangedEvent("TextForeground");
			}
		}

		Color? _background;
		public Color? ControlBackground {
			get { return _background; }
			set {
				_background = value;
				RaisePropertyChangedEvent("ControlBackground");
			}
		}

		Color? _borderBrush;
		public Color? ControlBorderColor {
			get { return _borderBrush; }
			set {
				_borderBrush = value;
				RaisePropertyChangedEvent("ControlBorderColor");
			}
		}

		double _borderThickness;
		public double ControlBorderThickness {
			get { return _borderThickness; }
			set {
				_borderThickness = value;
				RaisePropertyChangedEvent("ControlBorderThickness");
				// The selected border width always follows the selection's border thickness.
				this.SelectedBorderWidth = _borderThickness;
			}
		}
		double? _xPosition;
		/// <summary>
		/// Null when the selected components do not share one left position. The setter keeps
		/// IsXPositionAvailable equal to whether a value exists, and the y pair below does the
		/// same.
		/// </summary>
		public double? ControlxPosition {
			get { return _xPosition; }
			set {
				_xPosition = value;
				RaisePropertyChangedEvent("ControlxPosition");
				this.IsXPositionAvailable = _xPosition != null;
			}
		}
		bool _isXPositionAvailable;
		public bool IsXPositionAvailable {
			get { return _isXPositionAvailable; }
			set {
				_isXPositionAvailable = value;
				RaisePropertyChangedEvent("IsXPositionAvailable");
			}
		}
		double? _yPosition;
		public double? ControlyPosition {
			get { return _yPosition; }
			set {
				_yPosition = value;
				RaisePropertyChangedEvent("ControlyPosition");
				this.IsYPositionAvailable = _yPosition != null;
			}
		}
		bool _isYPositionAvailable;
		public bool IsYPositionAvailable {
			get { return _isYPositionAvailable; }
			set {
				_isYPositionAvailable = value;
				RaisePropertyChangedEvent("IsYPositionAvailable");
			}
		}

		double? _selctedBorderWidth;
		public double? SelectedBorderWidth {
			get { return _selctedBorderWidth; }
			set {
				_selctedBorderWidth = value;
				RaisePropertyChangedEvent("SelectedBorderWidth");
			}
		}

		Color[] _themeColors;
		/// <summary>
		/// Ten fixed palette colors, built once. Every caller receives the same array instance.
		/// </summary>
		public Color[] ThemeColors {
			get {
				if (_themeColors == null) {
					_themeColors = new Color[10];
					_themeColors[0] = Colors.White;
					_themeColors[1] = Colors.Tan;
					_themeColors[2] = Colors.DarkBlue;
					_themeColors[3] = Colors.Red;
					_themeColors[4] = Colors.DarkOliveGreen;
					_themeColors[5] = Colors.Aqua;
					_themeColors[6] = Colors.Orange;
					_themeColors[7] = Colors.Gray;
					_themeColors[8] = Colors.Yellow;
					_themeColors[9] = Colors.Black;
				}
				return _themeColors;
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Builds a fresh PropertyChangedEventArgs on each call; with no subscribers it does
		/// nothing.
		/// </summary>
		protected virtual void RaisePropertyChangedEvent(string propertyName) {
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Recomputes every formatting property from the new selection. A value is shown only when
		/// all relevant components agree on it; otherwise the property falls back to false, zero,
		/// empty or null. An empty selection resets everything. Nothing is updated when the sender
		/// is not a selection service.
		/// </summary>
		protected virtual void OnSelectionServiceSelectionChanged(object sender, EventArgs e) {
			SupressCommands(true);
			var seletionService = sender as IRFComponentSelectionService;
			if (seletionService != null) {
				var selectedComponents = seletionService.SelectedComponents();
				var count = selectedComponents.Count();
				if (count > 0) {
					//text foreground
					bool _allBold = false;
					bool _allItelics = false;
					bool _allUnderLined = false;
					bool _allLeftAligned = false;
					bool _allCentreAligned = false;
					bool _allRightAligned = false;
					FontFamily _font = null;
					double _fontSize = 0;
					Color? _textForeground = null;
					Color? _background = null;
					Color? _borderBrush = null;
					double _borderThickness = 0;

					double? _xValue = null;
					double? _yValue = null;

					// Positions are computed only when every selected component is both an
					// IDesignComponent and a FrameworkElement.
					var uiElements = selectedComponents.OfType<IDesignComponent>().OfType<FrameworkElement>();
					var uiElementsCount = uiElements.Count();
					if (count == uiElementsCount) {
						//locations
						var xValue = uiElements.Select(t => (t is IRFLineControl) ? ((IRFLineControl)t).LeftMargin : t.Margin.Left).Distinct();
						if (xValue.Count() == 1) {
							_xValue = xValue.First();
						}
						var yValue = uiElements.Select(t => (t is IRFLineControl) ? ((IRFLineControl)t).TopMargin : t.Margin.Top).Distinct();
						if (yValue.Count() == 1) {
							_yValue = yValue.First();
						}
					}


					// Text components are the selected IRFTextComponents plus the selected cells
					// of any selected table. Union drops duplicates.
					var containerComponents = selectedComponents.OfType<IRFTextComponent>();
					containerComponents = selectedComponents.OfType<IFormTable>().Aggregate(containerComponents, (current, selectedTable) => current.Union(selectedTable.SelectedTableComponents.OfType<IRFTextComponent>()));
					var uiTextComponentCount = containerComponents.Count();

					// Text formatting is evaluated only when the combined text-component count
					// equals the selection count.
					if (count == uiTextComponentCount) {
						var boldCount = containerComponents.Count(t => t.FontWeight == FontWeights.Bold);
						var italicsCount = containerComponents.Count(t => t.FontStyle == FontStyles.Italic);
						var underLineCount = containerComponents.Count(t => t.TextDecorations == TextDecorations.Underline);

						// Each flag requires every text component to match. For example, with
						// three components of which two are bold, boldCount is 2, not 3, so
						// AllBold is false.
						_allBold = uiTextComponentCount == boldCount;
						_allItelics = uiTextComponentCount == italicsCount;
						_allUnderLined = uiTextComponentCount == underLineCount;


						var leftAlignedCount = containerComponents.Count(t => t.TextAlignment == System.Windows.TextAlignment.Left);
						var centreAlignedCount = containerComponents.Count(t => t.TextAlignment == System.Windows.TextAlignment.Center);
						var rightAlignedCount = containerComponents.Count(t => t.TextAlignment == System.Windows.TextAlignment.Right);

						_allLeftAligned = uiTextComponentCount == leftAlignedCount;
						_allCentreAligned = uiTextComponentCount == centreAlignedCount;
						_allRightAligned = uiTextComponentCount == rightAlignedCount;
						var _fonts = containerComponents.Select(t => t.FontFamily).Distinct();
						if (_fonts.Count() == 1) {
							_font = _fonts.First();
						}
						var _fontSizes = containerComponents.Select(t => t.FontSize).Distinct();
						if (_fontSizes.Count() == 1) {
							_fontSize = _fontSizes.First();
						}

						var _foregrounds = containerComponents.Select(t => t.Foreground).Distinct();
						if (_foregrounds.Count() == 1) {
							// A null foreground is treated as Transparent. A non-solid brush
							// leaves the color null.
							var selectedForeground = (_foregrounds.First() ?? Brushes.Transparent) as SolidColorBrush;
							_textForeground = (selectedForeground != null) ? selectedForeground.Color : (Color?)null;
						}


					}

					//get all shape components
					var shapeComponents = selectedComponents.Where(i => (i is IRFShapeControl || i is IRFTextComponent) && !(i is IFormTable));
					shapeComponents = selectedComponents.OfType<IFormTable>().Aggregate(shapeComponents, (current, selectedTable) => current.Union(selectedTable.SelectedTableComponents.OfType<IRFTextComponent>()));
					var selectedShapeComponents = shapeComponents.Count();
					if (count == selectedShapeComponents) {
						//background
						var backgrodunds = (((shapeComponents.OfType<IRFShapeControl>()).Select(s => s.Fill)).Union(shapeComponents.OfType<IRFTextComponent>().Select(s => s.Background))).Distinct();
						if ((backgrodunds != null) && (backgrodunds.Count() == 1)) {
							var selectedBackground = backgrodunds.First() as SolidColorBrush;
							_background = (selectedBackground != null) ? selectedBackground.Color : (Color?)null;
						}

						//border color
						var _strokes = (((shapeComponents.OfType<IRFShapeControl>()).Select(s => s.Stroke)).Union(shapeComponents.OfType<IRFTextComponent>().Select(s => s.Stroke))).Distinct();
						if ((_strokes != null) && (_strokes.Count() == 1)) {
							// A null stroke counts as Transparent, so mixed null strokes still
							// collapse to one value.
							var selectedBorder = (_strokes.First() ?? Brushes.Transparent) as SolidColorBrush;
							_borderBrush = (selectedBorder != null) ? selectedBorder.Color : (Color?)null;
						}

						//border thickness
						var _strokeThickness = (((shapeComponents.OfType<IRFShapeControl>()).Select(s => s.StrokeThickness)).Union(shapeComponents.OfType<IRFTextComponent>().Select(s => s.StrokeThickness))).Distinct();
						if ((_strokeThickness != null) && (_strokeThickness.Count() == 1)) {
							//change pixel value to points.
							_borderThickness = _strokeThickness.First().ConvertToPoint();
						}
					}
					this.AllBold = _allBold;
					this.AllItelics = _allItelics;
					this.AllUnderLine = _allUnderLined;
					this.AllLeftAligned = _allLeftAligned;
					this.AllCentreAligned = _allCentreAligned;
					this.AllRightAligned = _allRightAligned;
					// A mixed font family is shown as an empty string, not null.
					this.ControlFontFamily = _font != null ? _font.Source : string.Empty;
					this.ControlFontSize = _fontSize;
					this.TextForeground = _textForeground;
					this.ControlBackground = _background;
					this.ControlBorderColor = _borderBrush;
					this.ControlBorderThickness = _borderThickness;
					//changed pixel value to cm.
					this.ControlxPosition = _xValue.HasValue ? _xValue.Value.ToCm() : _xValue;
					this.ControlyPosition = _yValue.HasValue ? _yValue.Value.ToCm() : _yValue;
				} else {
					// Empty selection: all flags off, font empty, size and border zero, colors and
					// positions null.
					this.AllBold = false;
					this.AllItelics = false;
					this.AllUnderLine = false;
					this.AllLeftAligned = false;
					this.AllCentreAligned = false;
					this.AllRightAligned = false;
					this.ControlFontFamily = string.Empty;
					this.ControlFontSize = 0;
					this.TextForeground = null;
					this.ControlBackground = null;
					this.ControlBorderColor = null;
					this.ControlxPosition = null;
					this.ControlyPosition = null;
					this.ControlBorderThickness = 0;
				}
			}
			// Unblocked only after every property has been written.
			SupressCommands(false);
		}

		/// <summary>
		/// Blocks or unblocks the command service; a no-op when there is no service.
		/// </summary>
		private void SupressCommands(bool supress) {
			if (this.CommandService == null) {
				return;
			}

			if (supress) {
				this.CommandService.Block();
			} else {
				this.CommandService.Unblock();
			}
		}

		IEnumerable<RFPageMargin> _pageMargins;
		/// <summary>
		/// Fetched from RFPageInfoFactory on first access and cached. The page size and orientation
		/// lists below are cached the same way.
		/// </summary>
		public IEnumerable<RFPageMargin> PageMargins {
			get { return _pageMargins ?? (_pageMargins = RFPageInfoFactory.GetPageMargins()); }
		}

		IEnumerable<PageMediaSize> _pageSizes;
		public IEnumerable<PageMediaSize> PageSizes {
			get { return _pageSizes ?? (_pageSizes = RFPageInfoFactory.GetAvailablePageSizes()); }
		}

		IEnumerable<PageOrientation> _pageOrientations;
		public IEnumerable<PageOrientation> PageOrientations {
			get { return _pageOrientations ?? (_pageOrientations = RFPageInfoFactory.GetAvailablePageOrientation()); }
		}

		public RFPageMargin NormalPageMargin {
			get {
				// SingleOrDefault: null if no margin has this name, and an exception if more than
				// one does. The other named margin properties behave the same way.
				return this.PageMargins.SingleOrDefault(m => m.Name == PageMarginName.Normal);
			}
		}

		public RFPageMargin NarrowPageMargin {
			get {
				return this.PageMargins.SingleOrDefault(m => m.Name == PageMarginName.Narrow);
			}
		}

		public RFPageMargin ModeratePageMargin {
			get {
				return this.PageMargins.SingleOrDefault(m => m.Name == PageMarginName.Moderate);
			}
		}

		public RFPageMargin NoPageMargin {
			get {
				return this.PageMargins.SingleOrDefault(m => m.Name == PageMarginName.None);
			}
		}

		public RFPageMargin CustomPageMargin {
			get {
				return this.PageMargins.SingleOrDefault(m => m.Name == PageMarginName.Custom);
			}
		}

		bool _hasCustomPageMargin;
		/// <summary>
		/// Shown code only ever sets this to true, from the page setup dialog or OnViewLoaded, when
		/// the margin resolves to the Custom entry.
		/// </summary>
		public bool HasCustomPageMargin {
			get { return _hasCustomPageMargin; }
			private set {
				_hasCustomPageMargin = value;
				RaisePropertyChangedEvent("HasCustomPageMargin");
			}
		}

		bool _hasCustomPageSize;
		public bool HasCustomPageSize {
			get { return _hasCustomPageSize; }
			private set {
				_hasCustomPageSize = value;
				RaisePropertyChangedEvent("HasCustomPageSize");
			}
		}

		RFPageMargin _selectedPageMargin;
		public RFPageMargin SelectedPageMargin {
			get { return _selectedPageMargin; }
			set {
				_selectedPageMargin = value;
				RaisePropertyChangedEvent("SelectedPageMargin");
			}
		}

		PageOrientation _selectedPageOrientation;
		public PageOrientation SelectedPageOrientation {
			get { return _selectedPageOrientation; }
			set {
				_selectedPageOrientation = value;
				RaisePropertyChangedEvent("SelectedPageOrientation");
			}
		}

		PageMediaSize _selectedPageSize;
		public PageMediaSize SelectedPageSize {
			get { return _selectedPageSize; }
			set {
				_selectedPageSize = value;
				RaisePropertyChangedEvent("SelectedPageSize");
			}
		}

		/// <summary>
		/// Holds the last Unknown-named size produced by the page setup dialog.
		/// </summary>
		public PageMediaSize CustomPageMediaSize {
			get;
			set;
		}

		Brush _selectedPageColor;
		public Brush SelectedPageColor {
			get { return _selectedPageColor; }
			set {
				_selectedPageColor = value;
				RaisePropertyChangedEvent("SelectedPageColor");
			}
		}


		const string PageSizeIconFile = "Hux32_PageSingle.png";

		IEnumerable<RFRibbonGalleryItem> _pageSizeGalleryItems;
		/// <summary>
		/// One gallery item per page size, labelled with the factory's display name and sharing one
		/// icon. CommandParameter carries the PageMediaSize itself, the form
		/// SetPageSize_CommandExecuted accepts. The cached value is a deferred Select query, so
		/// each enumeration builds new items and TextBlocks.
		/// </summary>
		public IEnumerable<RFRibbonGalleryItem> PageSizeGalleryItems {
			get {
				return _pageSizeGalleryItems ?? (_pageSizeGalleryItems = this.PageSizes.Select(psz => new RFRibbonGalleryItem() {
					Content = new TextBlock() {
						Text = RFPageInfoFactory.GetPageSizeDisplayName(psz.PageMediaSizeName)
					},
					Icon = Controls.RFImageSourceUtils.GetImageSource(PageSizeIconFile),
					CommandParameter = psz
				}));
			}
		}

		/// <summary>
		/// Called back when View is loaded.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnViewLoaded(object sender, RoutedEventArgs e) {
			// Syncs the page selection properties from the loaded view: size by name, orientation,
			// margin and page color. The updates are bracketed by blocking the command service.
			var rfView = sender as RFViewBase;
			if (rfView == null) {
				return;
			}
			SupressCommands(true);
			// FirstOrDefault leaves the selection null when the view's size name is not in
			// PageSizes.
			SelectedPageSize = PageSizes.FirstOrDefault(p => p.PageMediaSizeName == rfView.PageSizeName);
			SelectedPageOrientation = PageOrientations.FirstOrDefault(o => o == rfView.Orientation);
			// The view's margin is a pixel-based thickness and is matched against the known
			// PageMargins. A result named Custom enables the custom-margin entry, as the page
			// setup dialog does.
			var pageMargin = rfView.PageMargin.ToRFPageMarginFromPxBasedThickness(PageMargins);
			if (pageMargin.Name == PageMarginName.Custom) {
				HasCustomPageMargin = true;
			}
			SelectedPageMargin = pageMargin;
			SelectedPageColor = rfView.PageColor;
			SupressCommands(false);
		}



	}
}
