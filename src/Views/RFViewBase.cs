/*
 * Implements a page-shaped report view with header, body and footer parts that acts as a design
 * surface when Mode is Design. Ribbon commands reach it through the command service's CanExecute
 * and Executed events. Those events are subscribed once the command and selection services have
 * been obtained from the workspace view model on a DataContext change, and they are subscribed
 * again on Loaded and on every mode change. The handlers read the selection service and act on the
 * selected components or on the active view part, and edits that add or remove elements register
 * undo steps with the workspace's undo manager. Page size, orientation, margin, colour and
 * watermark drive the view's own Width, Height, Padding and rendering, and OnRender paints the
 * page, the watermark, a border and dashed margin guides.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Xml.Serialization;
using VALNEVIK.Brivodex.RF.API.Core.Commands;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Services;
using VALNEVIK.Brivodex.RF.API.Core.Views;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.FormTemplates.Views;
using VALNEVIK.Brivodex.RF.API.Reports.Views;
using VALNEVIK.Brivodex.RF.API.Undo;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents;
using VALNEVIK.Brivodex.RF.Core.Presentation.Design;
using VALNEVIK.Brivodex.RF.Core.Presentation.Documents;
using VALNEVIK.Brivodex.RF.Core.Presentation.Serialization;
using VALNEVIK.Brivodex.RF.Core.Presentation.Services;
using VALNEVIK.Brivodex.RF.Core.Presentation.ViewModels;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using System.Globalization;
using Forms = System.Windows.Forms;
using System.Printing;
using VALNEVIK.Brivodex.RF.Core.Presentation.Components.Layout;



namespace VALNEVIK.Brivodex.RF.Core.Presentation.Views
{
    /// <summary>
    /// A base class for RF View.
    /// </summary>
    [RFControlStyle("Views/Styles/RFViewBase.xaml")]
    public class RFViewBase : RFSurfaceGrid, IRFDocument, ISeparatePages
    {       
        /// <summary>
        /// Registered with View as its default, so a view constructed in View mode raises no change
        /// notification from the constructor, while Design does. A change goes to the static
        /// OnModeChanged, which forwards it to the instance's virtual OnViewModeChanged.
        /// OnCoerceMode returns the value unchanged, so every ViewMode value is accepted as given.
        /// </summary>
        public static DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ViewMode), typeof(RFViewBase), new FrameworkPropertyMetadata(ViewMode.View, OnModeChanged, OnCoerceMode));

        /// <summary>
        /// Smallest height, in device-independent units, that the body must keep while the header
        /// or footer is dragged. A drag that would leave less than this between the other part's
        /// height and the view's height is ignored by the thumb handlers.
        /// </summary>
        private const double MinimumBodyHeight = 100d;
        /// <summary>
        /// Largest width or height that a newly inserted picture gets. GetAdjustedImageSize scales
        /// any bitmap exceeding it in either direction down to fit this box, keeping the bitmap's
        /// aspect ratio.
        /// </summary>
        private const double MaximumInsertedImageSize = 100d;
        

        #region Design Command handlers

        /// <summary>
        /// Subscribes this view to the command service's Executed and CanExecute events and
        /// attaches the window-level preview key handler. Passing true first removes the same
        /// handlers, so the repeated calls from Loaded, from DataContext changes and from mode
        /// changes leave one subscription each instead of stacking duplicates that would run every
        /// command several times. Nothing happens until InitialiseCommands has found a command
        /// service, which requires a workspace view model as DataContext.
        /// </summary>
        void InitialiseDesignCommands(bool removeCommandHandlers)
        {
            if (CommandService == null) return;

            Window win = Window.GetWindow(this);
            if (removeCommandHandlers)
                RemoveHandlers();

            CommandService.RFCommandExecuted += OnCommandServiceCommandExecuted;
            CommandService.CanExecuteRFCommand += CanCommandServiceCommandExecute;
            // The key handler is added with handledEventsToo set to true, so it also receives key
            // presses that a child control has already marked as handled. When the view is not yet
            // inside a window, for example before it is loaded, this step is skipped and only the
            // command events are wired.
            if (win != null)
                win.AddHandler(PreviewKeyDownEvent, new KeyEventHandler(OnWinPreviewKeyDown), true);
        }

        /// <summary>
        /// Collec the criteria that an RF command canexecute.
        /// There are 3 types of criterias for execution,
        /// 1. Is editing - this is when user clicks into a control like text box to edit.
        /// 2. Selection Service contains selected components which are being designed, that is in the context
        ///    of this report.
        /// 3. There is an active view part (body, header, footer) in the current report on which an operation can be performed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void CanCommandServiceCommandExecute(object sender, CanExecuteRFCommandEventArgs e)
        {

            // Each command id is mapped to one of the criteria methods below, and several commands
            // share a criterion: all text formatting uses the text rule, all inserts need only an
            // active part, and all alignments share one rule. Ids that are not listed leave
            // e.CanExecute as the caller set it.
            switch (e.CommandId)
            {
                // when a text box is being edited and text is selected, cut & copy will only work on that text
                // for all the other cases Cut & Copy will be handled at design surface level.
                case RFRibbonCommandName.CutCommand:
                    {
                        // Cut and copy use the same criterion, because both need exactly one
                        // designable component that is not currently being edited.
                        e.CanExecute = CanCutCopyCommandExecute();
                        break;
                    }

                case RFRibbonCommandName.CopyCommand:
                    {
                        e.CanExecute = CanCutCopyCommandExecute();
                        break;
                    }

                case RFRibbonCommandName.PasteCommand:
                    {
                        e.CanExecute = CanPasteCommandExecute();
                        break;
                    }

                case RFRibbonCommandName.DeleteCommand:
                    {
                        e.CanExecute = CanDeleteCommandExecute();
                        break;
                    }

                case RFRibbonCommandName.SelectAllCommand:
                    {
                        e.CanExecute = CanSelectAllCommandExecute();
                        break;
                    }

                case RFRibbonCommandName.InsertFieldCommand:
                    {
                        e.CanExecute = this.CanInsertFieldCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.InsertImageCommand:
                    {
                        e.CanExecute = this.CanInsertFieldCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.InsertTextBoxCommand:
                    {
                        e.CanExecute = this.CanInsertFieldCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.InsertShapeCommand:
                    {
                        e.CanExecute = this.CanInsertFieldCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextFontNameCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextFontSizeCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextBackgroundCommand:
                    {
                        e.CanExecute = this.CanShapesAndTextFormattingCommandExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetBorderColorCommand:
                    {
                        e.CanExecute = this.CanBorderFormattingCommandExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetBorderWeightCommand:
                    {
                        e.CanExecute = this.CanBorderFormattingCommandExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextColorCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextBoldCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextItalicsCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetTextUnderLineCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetLeftAlignCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();                        
                        break;
                    }

                case RFRibbonCommandName.SetCenterAlignCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();    
                        break;
                    }

                case RFRibbonCommandName.SetRightAlignCommand:
                    {
                        e.CanExecute = this.CanTextFormattingCommandsExecute();    
                        break;
                    }

                case RFRibbonCommandName.ArrangeHorizontalPosition:
                    {
                        e.CanExecute = this.CanArrangePositionCommandsExecute();    
                        break;
                    }

                case RFRibbonCommandName.ArrangeVerticalPosition:
                    {
                        e.CanExecute = this.CanArrangePositionCommandsExecute();   
                        break;
                    }

                // Page watermark and page colour act on the view itself rather than on any
                // selected component, so they are available in every state of the selection.
                case RFRibbonCommandName.SetPageWatermarkCommand:
                    e.CanExecute = true;
                    break;

                case RFRibbonCommandName.SetPageColorCommand:
                    e.CanExecute = true;
                    break;

                case RFRibbonCommandName.BringToFrontCommand:
                    {
                        e.CanExecute = this.CanOrderCommandsExecute();  
                        break;
                    }

                case RFRibbonCommandName.SendToBackCommand:
                    {
                        e.CanExecute = this.CanOrderCommandsExecute();  
                        break;
                    }

                case RFRibbonCommandName.SendForwardCommand:
                    {
                        e.CanExecute = this.CanOrderCommandsExecute();  
                        break;
                    }

                case RFRibbonCommandName.SendBackwardCommand:
                    {
                        e.CanExecute = this.CanOrderCommandsExecute();  
                        break;
                    }

                case RFRibbonCommandName.AlignCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();
                        break;
                    }

                // The down part of the alighment operations.
                case RFRibbonCommandName.AlignLeftsCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();  
                        break;
                    }
                case RFRibbonCommandName.AlignCentersCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();
                        break;
                    }
                    
                case RFRibbonCommandName.AlignRightsCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();    
                        break;
                    }
                    
                case RFRibbonCommandName.AlignBottomsCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();    
                        break;
                    }
                    
                case RFRibbonCommandName.AlignTopsCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();  
                        break;
                    }
                    
                case RFRibbonCommandName.AlignMiddlesCommand:
                    {
                        e.CanExecute = this.CanAlignmentCommandsExecute();  
                        break;
                    }                                                          
                default:
                    break;
            }
        }

        /// <summary>
        /// The central method for intercepting and processing ribbon commands.
        /// The sub class may cancel handling default commands.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnCommandServiceCommandExecuted(object sender, RFCommandExecutedEventArgs e)
        {
            // Dispatches each command id to its execution method. The four ordering commands share
            // OrderCommandsExecuted, which passes the id on so SetItemOrder can pick the
            // operation. The alignment commands take no arguments because they work only from the
            // current selection.
            switch (e.CommandId)
            {
                case RFRibbonCommandName.CutCommand:
                    
                    {
                        this.CutCopyCommandExecuted(true);                     
                        break;
                    }
                case RFRibbonCommandName.CopyCommand:
                    {
                        this.CutCopyCommandExecuted(false);
                        break;
                    }
                case RFRibbonCommandName.PasteCommand:
                    {
                        this.PasteCommandExecuted(e);
                        break;
                    }
                case RFRibbonCommandName.DeleteCommand:
                    {
                        this.DeleteComamndExecuted(e);
                        break;
                    }
                case RFRibbonCommandName.SelectAllCommand:
                    {
                        this.SelectAllCommandExecuted();
                        break;
                    }
                case RFRibbonCommandName.InsertFieldCommand:
                    {
                        this.OnInsertFieldsCommandExecuted(e);     
                        break;
                    }
                case RFRibbonCommandName.InsertImageCommand:
                    {
                        this.InsertImgaeCommandExecuted();   
                        break;
                    }
                case RFRibbonCommandName.InsertTextBoxCommand:
                    {
                        this.InsertTextBoxCommandExecuted(e);  
                        break;
                    }
                case RFRibbonCommandName.InsertShapeCommand:
                    {
                        this.InsertShapeCommandExecuted(e);     
                        break;
                    }
                case RFRibbonCommandName.SetTextFontNameCommand:
                    {
                        this.SetTextFontNameCommandExecuted(e);  
                        break;
                    }
                case RFRibbonCommandName.SetTextFontSizeCommand:
                    {
                        this.SetTextFontSizeCommandExecuted(e);     
                        break;
                    }
                case RFRibbonCommandName.SetTextBackgroundCommand:
                    {
                        this.SetTextBackGroundColorCommandExecuted(e);  
                        break;
                    }
                case RFRibbonCommandName.SetBorderColorCommand:
                    {
                        this.SetBorderColorCommandExecuted(e);  
                        break;
                    }
                case RFRibbonCommandName.SetBorderWeightCommand:
                    {
                        this.SetBorderWeightCommandExecuted(e);     
                        break;
                    }
                case RFRibbonCommandName.SetTextColorCommand:
                    {
                        this.SetTextColorCommandExecuted(e);    
                        break;
                    }
                case RFRibbonCommandName.SetTextBoldCommand:
                    {
                        this.SetFontBoldCommandExecuted(e);                        
                        break;
                    }
                case RFRibbonCommandName.SetTextItalicsCommand:
                    {
                        SetFontItelicsCommandExecuted(e);                        
                        break;
                    }
                case RFRibbonCommandName.SetTextUnderLineCommand:
                    {
                        this.SetFontUnderLineCommandExecuted(e);     
                        break;
                    }
                case RFRibbonCommandName.SetLeftAlignCommand:
                    {
                        this.SetTextLeftAlignCommandExecuted(e);     
                        break;
                    }
                case RFRibbonCommandName.SetCenterAlignCommand:
                    {
                        this.SetTextCentreAlignCommandExecuted(e);   
                        break;
                    }
                case RFRibbonCommandName.SetRightAlignCommand:
                    {
                        this.SetTextRightAlignCommandExecuted(e);    
                        break;
                    }
                case RFRibbonCommandName.ArrangeHorizontalPosition:
                    {
                        ArrangeHorizontalPositionCommandExecuted(e);
                        break;
                    }
                case RFRibbonCommandName.ArrangeVerticalPosition:
                    {
                        ArrangeVerticalPositionCommandExecuted(e);
                        break;
                    }
                case RFRibbonCommandName.SetPageWatermarkCommand:
                    {
                        this.SetPageWatermarkCommandExecuted(e);                        
                        break;
                    }
                case RFRibbonCommandName.SetPageColorCommand:
                    {
                        SetPageColorCommandExecuted(e);                        
                        break;
                    }
                   
                case RFRibbonCommandName.BringToFrontCommand:
                    {
                        this.OrderCommandsExecuted(e);    
                        break;
                    }
                case RFRibbonCommandName.SendToBackCommand:
                    {
                        this.OrderCommandsExecuted(e);    
                        break;
                    }
                case RFRibbonCommandName.SendForwardCommand:
                    {
                        this.OrderCommandsExecuted(e);    
                        break;
                    }
                case RFRibbonCommandName.SendBackwardCommand:
                    {
                        this.OrderCommandsExecuted(e);    
                        break;
                    }

                case RFRibbonCommandName.AlignMiddlesCommand:
                    {
                        AlignMiddlesCommandExecuted();                        
                        break;
                    }
                case RFRibbonCommandName.AlignLeftsCommand:
                    {
                        AlignLeftsCommandExecuted();
                        break;
                    }
                case RFRibbonCommandName.AlignCentersCommand:
                    {
                        AlignCentersCommandExecuted();                        
                        break;
                    }
                    
                case RFRibbonCommandName.AlignRightsCommand:
                    {
                        AlignRightsCommandExecuted();
                        break;
                    }
                    
                case RFRibbonCommandName.AlignTopsCommand:
                    {
                        AlignTopsCommandExecuted();                        
                        break;
                    }
                    
                case RFRibbonCommandName.AlignBottomsCommand:
                    {
                        AlignBottomsCommandExecuted();                        
                        break;
                    }                                                
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes event handlers.
        /// </summary>
        void RemoveHandlers()
        {
            // Mirrors InitialiseDesignCommands: the same handler methods are removed from the
            // command service, and the preview key handler is removed from the window the view is
            // in at this moment. Without a command service it returns before touching anything.
            if (CommandService == null) return;

            CommandService.RFCommandExecuted -= OnCommandServiceCommandExecuted;
            CommandService.CanExecuteRFCommand -= CanCommandServiceCommandExecute;
            Window win = Window.GetWindow(this);
            if (win != null)
                win.RemoveHandler(PreviewKeyDownEvent, new KeyEventHandler(OnWinPreviewKeyDown));
        }

        /// <summary>
        /// Collects a criteria that a single field formatting command(such as, setting font size) can execute
        /// </summary>
        /// <returns></returns>
        bool CanSingleFieldFormattingCommandExecute()
        {
            // True only when exactly one component is selected and that component is a design
            // component whose CanDesign is true. An empty selection, a multiple selection, or a
            // single element that is not a design component all give false.
            if (this.SelectionService != null && this.SelectionService.SelectionCount == 1)
            {
                IEnumerable<IDesignComponent> RFControls = SelectionService.SelectedComponents().OfType<IDesignComponent>();
                if (RFControls.Count() == 1 && RFControls.ElementAt(0).CanDesign == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects a criteria that a multiple fields formatting commands(such as, aligning) can execute
        /// </summary>
        /// <returns></returns>
        bool CanMultiDesignFieldFormattingCommandExecute()
        {
            // Starts false, so an empty selection or a missing selection service gives false. With
            // a selection the result becomes true, and any item that is not a design component, or
            // whose CanDesign is false, turns it false. Example: a designable text box selected
            // together with an element that is not a design component gives false.
            bool can = false;
            if (this.SelectionService != null && this.SelectionService.SelectionCount > 0)
            {
                can = true;
                foreach (ISelectableComponent sec in this.SelectionService.SelectedComponents())
                {
                    IDesignComponent des = sec as IDesignComponent;
                    if (des == null || !des.CanDesign)
                        can = false;
                }
            }
            return can;
        }             

        /// <summary>
        /// Collec the criteria that a cut and copy commands can exeucte.
        /// </summary>
        /// <returns></returns>
        bool CanCutCopyCommandExecute()
        {
            // Requires an active part and a single designable selection. The result is false while
            // that component reports IsEditing, so cut and copy typed inside a text box that is
            // being edited are not claimed by the design surface.
            if (this.ActiveViewPart != null && CanSingleFieldFormattingCommandExecute())
                return !this.SelectionService.SelectedComponents().OfType<IEditibaleControl>().Any(c => c.IsEditing);
            return false;
        }

        /// <summary>
        /// Collects the criteria that paste commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanPasteCommandExecute()
        {
            try
            {
                // Paste needs XAML data on the clipboard, an active part to receive the pasted
                // control and an empty selection. PasteCommandExecuted checks the same three
                // conditions again before it does any work.
                if (Clipboard.ContainsData(DataFormats.Xaml) &&
                    this.ActiveViewPart != null &&
                    !this.SelectionService.SelectedComponents().Any())
                    return true;
                return false;
            }
            catch (RFException rfe)
            {
                RFLogger.LogError(rfe);
                return false;
            }

        }

        /// <summary>
        /// Collects the criteria that a delete command can execute/
        /// </summary>
        /// <returns></returns>
        bool CanDeleteCommandExecute()
        {
            // Every selected item must be a design component that can be designed and can be
            // deleted, so one locked or non-deletable item disables delete for the whole
            // selection. An empty selection gives false.
            bool can = false;
            if (this.SelectionService != null && SelectionService.SelectionCount > 0)
            {
                can = true;
                foreach (ISelectableComponent sec in SelectionService.SelectedComponents())
                {
                    IDesignComponent des = sec as IDesignComponent;
                    if (des == null || !des.CanDesign || !des.CanDelete)
                        can = false;
                }
            }
            return can;
        }
        
        /// <summary>
        /// Collects the criteria that the select all command can execute: select all works on the
        /// active view part, so there must be one.
        /// </summary>
        /// <returns></returns>
        bool CanSelectAllCommandExecute()
        {
            try
            {
                // In Design mode ActiveViewPart falls back to the body when no part has been set,
                // so this is normally true there and false in View mode until a part is assigned.
                return this.ActiveViewPart != null;
            }
            catch (RFException rfe)
            {
                RFLogger.LogError(rfe);
                return false;
            }
        }
        
        /// <summary>
        /// Collects the criteria that Inser text box and field commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanInsertFieldCommandsExecute()
        {
            // Inserting places a new element on the active part, so having one is the only
            // condition; the selection does not matter.
            return this.ActiveViewPart != null;
        }
        
        /// <summary>
        /// Collects the criteria that text formatting commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanTextFormattingCommandsExecute()
        {
            // Two shapes of selection are accepted. The first is one or more items that are all
            // text components. The second is a single table whose own selection is exactly one
            // cell that is a text component. Example: two text boxes and a shape give 3 selected
            // against 2 text items, so the result is false.
            if (this.SelectionService != null)
            {
                var selectedCounts = this.SelectionService.SelectedComponents();
                if (selectedCounts != null)
                {
                    int selectedItemsCount = selectedCounts.Count();
                    if (selectedItemsCount <= 0)
                        return false;

                    int textItemsCount = selectedCounts.Count(s => s is IRFTextComponent);
                    if (textItemsCount > 0)
                        return selectedItemsCount == textItemsCount;
                    else if (selectedItemsCount == 1)
                    {
                        // Reached only when no selected item is a text component and exactly one
                        // item is selected; that item must then be a table for formatting to apply
                        // to its cell.
                        IFormTable table = selectedCounts.FirstOrDefault(s => s is IFormTable) as IFormTable;
                        if (table != null)
                        {
                            var tableComps = table.SelectedTableComponents;
                            if (tableComps.Count() == 1 && tableComps.First() is IRFTextComponent)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the criteria that border formating commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanBorderFormattingCommandExecute()
        {
            // Every selected item must be a shape or a text component, and tables are excluded
            // even when they also count as text components. An empty selection gives false.
            bool can = false;
            if (this.SelectionService != null)
            {
                var selectedItems = this.SelectionService.SelectedComponents();
                if (selectedItems != null && selectedItems.Any())
                {
                    can = true;  
                    foreach (var item in selectedItems)
                    {
                        if ((!(item is IRFShapeControl) &&
                            !(item is IRFTextComponent))
                            || item is IFormTable)
                            can = false;
                    }
                }
            }
            return can;
        }

        /// <summary>
        /// Collects the creiteria that shapes and text fromatting commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanShapesAndTextFormattingCommandExecute()
        {
            // A table sets the result from its own cells, true only when exactly one selected cell
            // is a text component. Any other item that is neither a shape nor a text component
            // clears the result. An empty selection gives false.
            bool can = false;
            if (this.SelectionService != null)
            {
                var selectedItems = this.SelectionService.SelectedComponents();
                if (selectedItems != null && selectedItems.Any())
                {
                    can = true;
                    foreach (var item in selectedItems)
                    {
                        if (item is IFormTable)
                        {
                            var tableComps = (item as IFormTable).SelectedTableComponents;
                            if (tableComps.Count() == 1 && tableComps.First() is IRFTextComponent)
                                can = true;
                            else
                                can = false;
                        }
                        else if (!(item is IRFShapeControl) && !(item is IRFTextComponent))
                            can = false;
                    }
                }
            }
            return can;
        }

        /// <summary>
        /// The criteria that Order commands can execute. 
        /// </summary>
        /// <returns></returns>
        bool CanOrderCommandsExecute()
        {
            // Ordering changes the ZIndex of a single element, so it uses the single designable
            // component rule.
            return CanSingleFieldFormattingCommandExecute();
        }

        /// <summary>
        /// Collects the criteria that alignment commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanAlignmentCommandsExecute()
        {
            // Alignment needs at least two selected items, all of them designable, because the
            // first item acts as the reference that the others are moved to.
            bool can = false;
            if (this.SelectionService != null && this.SelectionService.SelectionCount > 1)
            {
                can = true;
                foreach (ISelectableComponent sec in this.SelectionService.SelectedComponents())
                {
                    IDesignComponent des = sec as IDesignComponent;
                    if (des == null || !des.CanDesign)
                        can = false;
                }
            }
            return can;
        }               

        /// <summary>
        /// Collects the criteria that Horizontal and Vertical Arrange Position commands can execute.
        /// </summary>
        /// <returns></returns>
        bool CanArrangePositionCommandsExecute()
        {
            // Arranging writes an absolute position, so it works for one item or for many, as long
            // as every selected item is designable.
            return CanMultiDesignFieldFormattingCommandExecute();
        }       
        #endregion

        /// <summary>
        /// The design commands processing.
        /// There is a lot of options to implement cut, copy and paste function.
        /// On straight forward solution implemented here is to copy and restore an element
        /// data in XAML format. Since every control inside a Designer subassembly (specifically
        /// VALNEVIK.Brivodex.RF.Core.Presentation) will implement the ISerializable interface
        /// we can write something generic to serialize/deserialize the contents for copy/paste
        /// operations. 
        /// </summary>
        #region Design Command Execution Methods
        void CutCopyCommandExecuted(bool cut)
        {
            // Cut and copy act only in Design mode on a single designable selection. The component
            // is serialized to an XElement by the serializer its type declares through
            // RFComponentSerializerProviderAttribute, and that element is placed on the clipboard
            // under the XAML format. A cut then also removes the element.
            try
            {
                if (this.Mode == ViewMode.Design)
                {
                    if (SelectionService != null && SelectionService.SelectionCount == 1)
                    {
                        IDesignComponent des = SelectionService.SelectedComponents().ElementAt(0) as IDesignComponent;
                        if (des != null && des.CanDesign)
                        {
                            #region Update the Margin on Element

                            FrameworkElement fEl = des as FrameworkElement;
                            if (fEl != null)
                            {
                                // These four lines turn an automatic (NaN) Width or Height into an
                                // explicit value equal to the rendered size, and leave an explicit
                                // value where it was. Because of the +1 followed by -1, each
                                // property passes through a different value, so both writes
                                // register as changes. Example: Width NaN with ActualWidth 120
                                // ends as Width 120.
                                fEl.Width = (Double.IsNaN(fEl.Width) ? fEl.ActualWidth : fEl.Width) + 1;
                                fEl.Height = (Double.IsNaN(fEl.Height) ? fEl.ActualHeight : fEl.Height) + 1;
                                fEl.Width = (Double.IsNaN(fEl.Width) ? fEl.ActualWidth : fEl.Width) - 1;
                                fEl.Height = (Double.IsNaN(fEl.Height) ? fEl.ActualHeight : fEl.Height) - 1;
                                #endregion


                                RFComponentSerializerProviderAttribute rc = RFComponentSerializerProviderAttributeUtility.GetAttribute(des);
                                if (rc != null && rc.Serializer != null)
                                {
                                    // It is worth while to look at RichTextBoxText.cs within Microsoft Implementation of TextBox.
                                    // While RichTextBox is serialized via TextRange(richTextBox.Document.ContentStart,richTextBox.Document.ContentEnd);
                                    // here other process is used to extract information that was neccessary, so focus on the
                                    // information needed here.
                                    // This holds true for Text boxes only, all the other fields are serialized without any duplication.
                                    XElement element = rc.Serializer.Serialize(des);
                                    // The clipboard is cleared before the element is stored, so no
                                    // older data in other formats stays alongside the new XAML
                                    // entry.
                                    Clipboard.Clear();
                                    Clipboard.SetData(DataFormats.Xaml, element);
                                }
                                // A cut removes the element only when it is deletable and its
                                // parent is a Panel. The undo step is registered before the
                                // removal; undoing adds the same instance back to the same
                                // children collection.
                                if (cut && des.CanDelete == true)
                                {
                                    DependencyObject tmp = fEl.Parent;
                                    if (tmp != null && tmp is Panel)
                                    {
                                        var children = (tmp as Panel).Children;
                                        SelectionService.WorkSpaceViewModel.UndoMgr
                                           .CreateSimpleUndo(UndoModes.Delete,
                                              () => children.Add(fEl));
                                        children.Remove(fEl);
                                    }
                                }

                            }

                        }

                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                // Clipboard calls can raise COM errors. These are logged, and the command then
                // ends without further action.
                RFLogger.LogError(cex);
            }

        }
        /// <summary>
        /// Rebuilds a control from the XAML clipboard entry. The element's Type attribute names the
        /// .NET type, and that type's serializer attribute supplies the deserializer. The new
        /// control is placed at an offset from the copied position or at the context menu point,
        /// made deletable, stripped of its control id, and added to the active part together with
        /// an undo step that removes it again.
        /// </summary>
        void PasteCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (Mode == ViewMode.Design)
            {
                try
                {
                    if (SelectionService != null && SelectionService.SelectionCount == 0 && ActiveViewPart != null)
                    {
                        RFDesignerCanvas cvsActive = ActiveViewPart;
                        if (Clipboard.ContainsData(DataFormats.Xaml))
                        {
                            // The clipboard holds the element stored by a copy. ToString gives its
                            // XML text, which is parsed back into a fresh XElement.
                            XElement element = XElement.Parse(Clipboard.GetData(DataFormats.Xaml).ToString());
                            XAttribute fTypeAttr = element.Attribute("Type");
                            if (fTypeAttr != null)
                            {
                                // Type.GetType resolves the name only when it is
                                // assembly-qualified or the type lives in the calling assembly or
                                // the core library; otherwise tType is null and nothing is pasted.
                                Type tType = System.Type.GetType(fTypeAttr.Value);
                                if (tType != null)
                                {
                                    RFComponentSerializerProviderAttribute rc = RFComponentSerializerProviderAttributeUtility.GetAttribute(tType);
                                    if (rc != null && rc.Serializer != null)
                                    {
                                        IRFControl rfControl = rc.Serializer.Deserialize(element);
                                        if (rfControl != null && rfControl is FrameworkElement)
                                        {
                                            // A command parameter that parses as true asks for the
                                            // point where the context menu was opened. A missing
                                            // or non-boolean parameter uses the offset placement
                                            // from GetInsertionPoint.
                                            bool useMousePointToInsert = false;
                                            if (e.CommandParameter != null)
                                                bool.TryParse(e.CommandParameter.ToString(), out useMousePointToInsert);

                                            FrameworkElement instanceElement = rfControl as FrameworkElement;
                                            Point newPt = GetInsertionPoint(instanceElement, useMousePointToInsert);
                                            IRFLineControl rfLine = instanceElement as IRFLineControl;
                                            // Lines are positioned by their points rather than by
                                            // their margin, so a pasted line is shifted 10 units
                                            // right and 10 down from the copied points, and the
                                            // computed insertion point is not used for it.
                                            if (rfLine != null)
                                            {
                                                rfLine.StartPoint = new Point(rfLine.StartPoint.X + 10, rfLine.StartPoint.Y + 10);
                                                rfLine.EndPoint = new Point(rfLine.EndPoint.X + 10, rfLine.EndPoint.Y + 10);
                                            }
                                            else
                                                instanceElement.Margin = new Thickness(newPt.X, newPt.Y, 0, 0);
                                            IDesignComponent dComponnent = rfControl as IDesignComponent;
                                            if (dComponnent != null)
                                            {
                                                // The copy is made deletable and its control id is
                                                // cleared, so it does not carry over the identity of
                                                // the component it was copied from.
                                                dComponnent.CanDelete = true;
                                                dComponnent.RFControlId = null;
                                            }

                                            IRFShapeControl rfShape = instanceElement as IRFShapeControl;
                                            if (rfShape != null)
                                            {
                                                SolidColorBrush scBrush = rfShape.Stroke as SolidColorBrush;
                                                // A missing or transparent stroke is set to light
                                                // grey and straight back to transparent. The stroke
                                                // ends transparent, but the property has passed
                                                // through a change on the new instance.
                                                if (rfShape.Stroke == null || (scBrush != null && SolidColorBrush.Equals(scBrush.Color, Brushes.Transparent.Color)))
                                                {
                                                    rfShape.Stroke = Brushes.LightGray;
                                                    rfShape.Stroke = Brushes.Transparent;
                                                }
                                            }
                                            Control ctrl = instanceElement as Control;
                                            if (ctrl != null)
                                            {
                                                SolidColorBrush scBrush = ctrl.BorderBrush as SolidColorBrush;
                                                // Same treatment for the border brush of a Control,
                                                // again ending transparent after one change.
                                                if (ctrl.BorderBrush == null || (scBrush != null && SolidColorBrush.Equals(scBrush.Color, Brushes.Transparent.Color)))
                                                {
                                                    ctrl.BorderBrush = Brushes.LightGray;
                                                    ctrl.BorderBrush = Brushes.Transparent;
                                                }
                                            }
                                            instanceElement.InvalidateVisual();
                                            var children = cvsActive.Children;
                                            // The undo step is registered before the add and
                                            // captures the same children collection and element,
                                            // so undoing removes exactly this pasted instance.
                                            SelectionService.WorkSpaceViewModel.UndoMgr
                                                .CreateSimpleUndo(UndoModes.Insert,
                                                () => children.Remove(instanceElement));
                                            children.Add(instanceElement);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (RFException rfe)
                {
                    RFLogger.LogError(rfe);
                }
            }

        }
        /// <summary>
        /// In Design mode, deletes each selected design component that is deletable, not being
        /// edited, and a direct child of a designer canvas; components on other parents stay in
        /// place. All removals go into one undo list, so a single undo restores the whole deleted
        /// selection.
        /// </summary>
        protected void DeleteComamndExecuted(RFCommandExecutedEventArgs e)
        {
            if (Mode == ViewMode.Design)
            {
                #region Find out Deletable component Parent's Collection

                // Maps each component to the canvas it currently sits on, so that every undo
                // action can add it back to that same canvas.
                Dictionary<IDesignComponent, RFDesignerCanvas> lstDes = new Dictionary<IDesignComponent, RFDesignerCanvas>();
                if (SelectionService != null && SelectionService.SelectionCount > 0)
                {
                    foreach (ISelectableComponent selComp in SelectionService.SelectedComponents())
                    {
                        if (selComp is UIElement && selComp is IDesignComponent && (selComp as IDesignComponent).CanDelete == true)
                        {
                            IEditibaleControl editibaleTmp = selComp as IEditibaleControl;
                            if (editibaleTmp == null || editibaleTmp.IsEditing == false)
                            {
                                DependencyObject tmp = (selComp as FrameworkElement).Parent;
                                if (tmp is RFDesignerCanvas)
                                    lstDes.Add(selComp as IDesignComponent, tmp as RFDesignerCanvas);
                            }
                        }
                    }

                    #endregion

                    #region Add Undo Actions
                    List<RFUndoAction> undoActions = new List<RFUndoAction>();
                    foreach (IDesignComponent deleteComponent in lstDes.Keys)
                    {
                        var children = lstDes[deleteComponent].Children;
                        UIElement uiObj = deleteComponent as UIElement;
                        if (uiObj != null)
                        {
                            // Each undo action closes over the children collection and the element
                            // taken in this loop iteration, so every action restores its own
                            // element to its own canvas.
                            RFUndoAction undoAction = new RFUndoAction() { Undo = () => children.Add(uiObj) };
                            undoActions.Add(undoAction);
                            children.Remove(uiObj);
                        }
                    }
                    // The list is handed to the undo manager after all removals are done, as one
                    // Delete step.
                    SelectionService.WorkSpaceViewModel.UndoMgr.CreateSimpleUndoList(UndoModes.Delete, undoActions);
                    #endregion
                }
            }
        }
        void SelectAllCommandExecuted()
        {
            // Selecting everything is left to the selection service.
            SelectionService.SelectAll();
        }
        /// <summary>
        /// Applies the FontFamily given as command parameter to each selected text component, and
        /// to the single selected text cell of each selected table. A parameter that is not a
        /// FontFamily changes nothing, and a table with zero or several selected cells is skipped.
        /// </summary>
        void SetTextFontNameCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        FontFamily selectedFont = e.CommandParameter as FontFamily;
                        if (selectedFont != null)
                        {
                            textComp.FontFamily = selectedFont;
                        }
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    FontFamily selectedFont = e.CommandParameter as FontFamily;
                                    if (selectedFont != null)
                                    {
                                        tableTextComp.FontFamily = selectedFont;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        void SetTextFontSizeCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        // A missing parameter keeps the old size, and a value that fails to parse
                        // becomes 0 through TryParse. The size is written only when it is at least
                        // 1 and different from the current one. Example: "12" on a 10-point text
                        // box sets 12, while "abc" or "0" leaves 10.
                        double oldFontSz = textComp.FontSize;
                        double fontSize = oldFontSz;
                        if (e.CommandParameter != null)
                            double.TryParse(e.CommandParameter.ToString(), out fontSize);
                        if (fontSize >= 1 && fontSize != oldFontSz)
                        {
                            textComp.FontSize = fontSize;
                        }
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    // Same size rule for the single selected text cell of a table.
                                    double oldFontSz = tableTextComp.FontSize;
                                    double fontSize = oldFontSz;
                                    if (e.CommandParameter != null)
                                        double.TryParse(e.CommandParameter.ToString(), out fontSize);
                                    if (fontSize >= 1 && fontSize != oldFontSz)
                                    {
                                        tableTextComp.FontSize = fontSize;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null or non-Color parameter means transparent for the controls. Text components
        /// receive the colour as their background and shapes as their fill, each through a new
        /// brush.
        /// </summary>
        void SetTextBackGroundColorCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (this.SelectionService == null)
                return;
            IEnumerable<ISelectableComponent> selectedComps = this.SelectionService.SelectedComponents();
            Color? selectedColor = e.CommandParameter as Color?;
            if (selectedComps.Any())
            {
                Color selColor = selectedColor ?? Colors.Transparent;
                foreach (var item in selectedComps.OfType<IRFTextComponent>())
                {                    
                    item.Background = new SolidColorBrush(selColor);
                }

                foreach (var item in selectedComps.OfType<IRFShapeControl>())
                {                    
                    item.Fill = new SolidColorBrush(selColor);
                } 

                foreach (var item in selectedComps.OfType<IFormTable>())
                {
                    // Inside tables every selected cell that is a text component and a form table
                    // component is painted, not only a single cell as with the other text
                    // commands.
                    foreach( var selText in item.SelectedTableComponents.OfType<IRFTextComponent>())
                    {
                        IFormTableComponent textElement = selText as IFormTableComponent;
                        if (textElement != null)
                        {
                            // Cells that do not allow a transparent background get white instead;
                            // the other cells still get selColor.
                            Color cellColor = selColor;
                            if (!textElement.AllowTransparentBackground)
                            {
                                if (ColorUtil.AreColorsEqual(cellColor, Colors.Transparent))
                                {
                                    cellColor = Colors.White;
                                }
                            }
                            selText.Background = new SolidColorBrush(cellColor);
                        }
                    }
                }

                // The ribbon's main window view model receives the raw parameter, so a null choice
                // is reported there as null even though the controls were set to transparent.
                RFRibbonWindowViewModel mainWin = this.GetMainWindowViewModel();
                if (mainWin != null)
                    mainWin.ControlBackground = e.CommandParameter as Color?;

            }
        }

        /// <summary>
        /// The window's DataContext is taken as the ribbon view model. When the view has no window,
        /// or the context is of another type, null is returned and callers skip updating the ribbon
        /// state.
        /// </summary>
        private RFRibbonWindowViewModel GetMainWindowViewModel()
        {
            Window w = Window.GetWindow(this);
            if (w != null)
                return w.DataContext as RFRibbonWindowViewModel;
            else
                return null;
        }

        /// <summary>
        /// With a colour, text components and shapes get a new solid stroke of that colour. With a
        /// null parameter the stroke itself is left unchanged and only the thickness is set: text
        /// components to 1 and shapes to 0. Each changed element is asked to redraw.
        /// </summary>
        void SetBorderColorCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (this.SelectionService == null)
                return;
            IEnumerable<ISelectableComponent> selectedComps = this.SelectionService.SelectedComponents();
            Color? selectedColor = e.CommandParameter as Color?;
            if (selectedComps.Any())
            {
                foreach (var item in selectedComps.OfType<IRFTextComponent>())
                {                    
                    if (!selectedColor.HasValue) 
                    {
                        item.StrokeThickness = 1;
                    }
                    else
                    {
                        item.Stroke = new SolidColorBrush(selectedColor.Value);
                    }
                    UIElement uiEl = item as UIElement;
                    if (uiEl != null)
                    {
                        uiEl.InvalidateVisual();
                    }
                }

                foreach (var item in selectedComps.OfType<IRFShapeControl>())
                {                    
                    if (!selectedColor.HasValue)
                    {
                        item.StrokeThickness = 0;
                    }
                    else
                    {
                        item.Stroke = new SolidColorBrush(selectedColor.Value);
                    }
                    UIElement uiEl = item as UIElement;
                    if (uiEl != null)
                    {
                        uiEl.InvalidateVisual();
                    }
                }
                // The ribbon view model records the raw parameter as the current border colour.
                RFRibbonWindowViewModel mainWin = this.GetMainWindowViewModel();
                if (mainWin != null )
                    mainWin.ControlBorderColor = e.CommandParameter as Color?;
            }
        }

        /// <summary>
        /// Sets the foreground of selected text components, and of the single selected text cell of
        /// each table, to the chosen colour; black is used when the parameter is not a colour. The
        /// ribbon view model receives the raw parameter.
        /// </summary>
        void SetTextColorCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (this.SelectionService == null)
                return;
            IEnumerable<ISelectableComponent> selectedComps = this.SelectionService.SelectedComponents();
            Color? selectedColor = e.CommandParameter as Color?;
            if (selectedComps.Any())
            {
                Color selColor = selectedColor ?? Colors.Black;
                foreach (ISelectableComponent selComp in selectedComps)
                {
                    IRFTextComponent itemText = selComp as IRFTextComponent;
                    if (itemText != null)                        
                        itemText.Foreground = new SolidColorBrush(selColor);
                    else
                    {
                        IFormTable table = selComp as IFormTable;
                        if (table != null)
                        {
                            var tableComps = table.SelectedTableComponents;
                            if (tableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = tableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                    tableTextComp.Foreground = new SolidColorBrush(selColor);
                            }
                        }
                    }

                }
                RFRibbonWindowViewModel mainWin = this.GetMainWindowViewModel();
                if (mainWin != null)
                    mainWin.TextForeground = e.CommandParameter as Color?;
            }
        }

        /// <summary>
        /// The width comes from the parameter and is 0 when it is absent or does not parse; it is
        /// converted to pixels by ConvertToPixel. Only items whose stroke is set and not
        /// transparent receive the new thickness, so items without a visible border keep their
        /// thickness unchanged.
        /// </summary>
        void SetBorderWeightCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (this.SelectionService != null)
            {
                IEnumerable<ISelectableComponent> selectedComps = this.SelectionService.SelectedComponents();
                double width = 0.0;
                if (e.CommandParameter != null)
                    double.TryParse(e.CommandParameter.ToString(), out width);

                if (selectedComps.Any())
                {                    
                    foreach (var item in selectedComps.OfType<IRFTextComponent>())
                    {
                        if (item.Stroke != null && !ColorUtil.AreSolidBrushesEqual(Brushes.Transparent, item.Stroke as SolidColorBrush))
                        {
                            item.StrokeThickness = PageSizeExtentionmethods.ConvertToPixel(width);
                            UIElement uiEl = item as UIElement;
                            if (uiEl != null)
                            {                            
                                uiEl.InvalidateVisual();
                            }
                        }
                    }

                    foreach (var item in selectedComps.OfType<IRFShapeControl>())
                    {
                        if (item.Stroke != null && !ColorUtil.AreSolidBrushesEqual(Brushes.Transparent, item.Stroke as SolidColorBrush))
                        {
                            item.StrokeThickness = PageSizeExtentionmethods.ConvertToPixel(width);
                            UIElement uiEl = item as UIElement;
                            if (uiEl != null)
                            {                            
                                uiEl.InvalidateVisual();
                            }
                        }
                    }
                }
            }
        }
                
        /// <summary>
        /// A parameter that parses as true sets bold; anything else, including a missing or
        /// non-boolean value, sets normal weight. Tables are handled through their single selected
        /// text cell, as with the other text commands.
        /// </summary>
        void SetFontBoldCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        bool isBold = false;
                        if (e.CommandParameter != null)
                            bool.TryParse(e.CommandParameter.ToString(), out isBold);
                        textComp.FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    bool isBold = false;
                                    if (e.CommandParameter != null)
                                        bool.TryParse(e.CommandParameter.ToString(), out isBold);
                                    tableTextComp.FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Italic follows the bold rule: true sets italic, any other parameter sets normal style.
        /// </summary>
        void SetFontItelicsCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        bool isItalics = false;
                        if (e.CommandParameter != null)
                            bool.TryParse(e.CommandParameter.ToString(), out isItalics);
                        textComp.FontStyle = isItalics ? FontStyles.Italic : FontStyles.Normal;
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    bool isItalics = false;
                                    if (e.CommandParameter != null)
                                        bool.TryParse(e.CommandParameter.ToString(), out isItalics);
                                    tableTextComp.FontStyle = isItalics ? FontStyles.Italic : FontStyles.Normal;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A parameter of true sets underline; any other value assigns null to TextDecorations,
        /// which removes every decoration, not only underline.
        /// </summary>
        void SetFontUnderLineCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        bool isUnderline = false;
                        if (e.CommandParameter != null)
                            bool.TryParse(e.CommandParameter.ToString(), out isUnderline);
                        textComp.TextDecorations = isUnderline ? TextDecorations.Underline : null;
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    bool isUnderline = false;
                                    if (e.CommandParameter != null)
                                        bool.TryParse(e.CommandParameter.ToString(), out isUnderline);
                                    tableTextComp.TextDecorations = isUnderline ? TextDecorations.Underline : null;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a parameter that parses as true sets left alignment. False or missing leaves the
        /// alignment as it is, so releasing the ribbon button does not reset it. The centre and
        /// right variants below follow the same rule.
        /// </summary>
        void SetTextLeftAlignCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        bool isAlign = false;
                        if (e.CommandParameter != null)
                            bool.TryParse(e.CommandParameter.ToString(), out isAlign);
                        if (isAlign)
                            textComp.TextAlignment = System.Windows.TextAlignment.Left;
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    bool isAlign = false;
                                    if (e.CommandParameter != null)
                                        bool.TryParse(e.CommandParameter.ToString(), out isAlign);
                                    if (isAlign)
                                        tableTextComp.TextAlignment = System.Windows.TextAlignment.Left;
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Centre alignment, applied only for a true parameter, as in the left variant.
        /// </summary>
        void SetTextCentreAlignCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        bool isAlign = false;
                        if (e.CommandParameter != null)
                            bool.TryParse(e.CommandParameter.ToString(), out isAlign);
                        if (isAlign)
                            textComp.TextAlignment = System.Windows.TextAlignment.Center;
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    bool isAlign = false;
                                    if (e.CommandParameter != null)
                                        bool.TryParse(e.CommandParameter.ToString(), out isAlign);
                                    if (isAlign)
                                        tableTextComp.TextAlignment = System.Windows.TextAlignment.Center;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Right alignment, applied only for a true parameter, as in the left variant.
        /// </summary>
        void SetTextRightAlignCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (SelectionService != null)
            {
                foreach (ISelectableComponent selectedItem in SelectionService.SelectedComponents())
                {
                    IRFTextComponent textComp = selectedItem as IRFTextComponent;
                    if (textComp != null)
                    {
                        bool isAlign = false;
                        if (e.CommandParameter != null)
                            bool.TryParse(e.CommandParameter.ToString(), out isAlign);
                        if (isAlign)
                            textComp.TextAlignment = System.Windows.TextAlignment.Right;
                    }
                    else
                    {
                        IFormTable table = selectedItem as IFormTable;
                        if (table != null)
                        {
                            var selectedTableComps = table.SelectedTableComponents;
                            if (selectedTableComps.Count() == 1)
                            {
                                IRFTextComponent tableTextComp = selectedTableComps.First() as IRFTextComponent;
                                if (tableTextComp != null)
                                {
                                    bool isAlign = false;
                                    if (e.CommandParameter != null)
                                        bool.TryParse(e.CommandParameter.ToString(), out isAlign);
                                    if (isAlign)
                                        tableTextComp.TextAlignment = System.Windows.TextAlignment.Right;
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Moves each selected design element that is a FrameworkElement so its top sits at the
        /// given distance in centimetres. A missing or unparsable parameter gives 0, placing
        /// elements at the top.
        /// </summary>
        void ArrangeVerticalPositionCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (this.SelectionService != null && (this.SelectionService.SelectionCount > 0))
            {
                var selectedItems = this.SelectionService.SelectedComponents().OfType<IDesignComponent>();
                foreach (var selComp in selectedItems)
                {
                    FrameworkElement instanceElement = selComp as FrameworkElement;
                    if (instanceElement != null)
                    {
                        double yPosInCentimeter = 0.0;
                        if (e.CommandParameter != null)
                            double.TryParse(e.CommandParameter.ToString(), out yPosInCentimeter);
                        // Centimetres are turned into inches and then into units at 96 per inch.
                        // Example: 2.54 cm gives 96, and 5 cm gives about 188.98.
                        double yPosInPixel = yPosInCentimeter / 2.54 * 96;

                        IRFLineControl rfLine = instanceElement as IRFLineControl;
                        if (rfLine != null)
                        {
                            // A line moves as a whole: its start point goes to the new Y and its
                            // end point moves by the same offset, so length and slope stay.
                            // Example: start Y 50 and end Y 80 with a target of 100 give start 100
                            // and end 130.
                            double verticalOffset = yPosInPixel - rfLine.StartPoint.Y;
                            rfLine.StartPoint = new Point(rfLine.StartPoint.X, yPosInPixel);
                            rfLine.EndPoint = new Point(rfLine.EndPoint.X, rfLine.EndPoint.Y + verticalOffset);
                            instanceElement.InvalidateVisual();
                        }
                        else
                        {
                            // Other elements are placed by their top margin. The margin is
                            // rewritten only when it differs, keeping left, right and bottom as
                            // they were.
                            if (yPosInPixel != instanceElement.Margin.Top)
                                instanceElement.Margin = new Thickness(instanceElement.Margin.Left, yPosInPixel,
                                    instanceElement.Margin.Right, instanceElement.Margin.Bottom);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical arrange. The converted value becomes the left
        /// margin of left-aligned elements and the right margin of right-aligned ones, measured
        /// from that edge. Elements with centre or stretch alignment are not moved; lines shift
        /// both points by the same X offset.
        /// </summary>
        void ArrangeHorizontalPositionCommandExecuted(RFCommandExecutedEventArgs e)
        {
            if (this.SelectionService != null && (this.SelectionService.SelectionCount > 0))
            {
                var selectedItems = this.SelectionService.SelectedComponents().OfType<IDesignComponent>();
                foreach (var selComp in selectedItems)
                {
                    FrameworkElement instanceElement = selComp as FrameworkElement;
                    if (instanceElement != null)
                    {
                        double xPosInCentimeter = 0.0;
                        if (e.CommandParameter != null)
                            double.TryParse(e.CommandParameter.ToString(), out xPosInCentimeter);
                        double xPosInPixel = xPosInCentimeter / 2.54 * 96;

                        IRFLineControl rfLine = instanceElement as IRFLineControl;
                        if (rfLine != null)
                        {
                            double horizontalOffset = xPosInPixel - rfLine.StartPoint.X;
                            rfLine.StartPoint = new Point(xPosInPixel, rfLine.StartPoint.Y);
                            rfLine.EndPoint = new Point(rfLine.EndPoint.X + horizontalOffset, rfLine.EndPoint.Y);
                            instanceElement.InvalidateVisual();
                        }
                        else
                        {
                            if (instanceElement.HorizontalAlignment == HorizontalAlignment.Left)
                            {
                                if (xPosInPixel != instanceElement.Margin.Left)
                                {
                                    instanceElement.Margin = new Thickness(xPosInPixel, instanceElement.Margin.Top,
                                        instanceElement.Margin.Right, instanceElement.Margin.Bottom);
                                }
                            }
                            else if (instanceElement.HorizontalAlignment == HorizontalAlignment.Right)
                            {
                                if (xPosInPixel != instanceElement.Margin.Right)
                                {
                                    instanceElement.Margin = new Thickness(instanceElement.Margin.Left, instanceElement.Margin.Top,
                                        xPosInPixel, instanceElement.Margin.Bottom);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Executes whent he user clicks a Page Colour item on the window.
        /// </summary>
        /// <param name="e">RFCommandExecutedEventArgs.</param>
        void SetPageColorCommandExecuted(RFCommandExecutedEventArgs e)
        {
            // A parameter that is not a Color gives white. The PageColor setter paints the view
            // background and requests a redraw.
            Color selectedColor = (e.CommandParameter as Color?) ?? Colors.White;
            this.PageColor = new SolidColorBrush(selectedColor);            
        }

        
        /// <summary>
        /// Executes when the user clicks a Watermark Item on the window.
        /// The watermark can be a test one or pre selected pictures.
        /// The Custom Watermark allows user to define a custom waterbark (text or a picture).
        /// </summary>
        /// <param name="e">RFCommandExecutedEventArgs.</param>
        void SetPageWatermarkCommandExecuted(RFCommandExecutedEventArgs e)
        {
            // Default and Custom gallery items carry their own watermark. UserDefined asks the
            // user through a dialog and uses whatever it returns, and any other type removes the
            // watermark. A parameter that is not a gallery item leaves the watermark unchanged.
            // The redraw request makes OnRender paint the new state.
            WatermarkGallaryItem gItem = e.CommandParameter as WatermarkGallaryItem;
            if (gItem != null)
            {
                switch(gItem.WatermarkType)
                {
                    case RFPageWatermarkType.Default:
                        this.Watermark = gItem.Watermark;
                        break;
                    case RFPageWatermarkType.Custom:
                        this.Watermark = gItem.Watermark;
                        break;
                    case RFPageWatermarkType.UserDefined:
                        this.Watermark = ShowCustomWatermarkDialog();
                        break;
                    default:
                        this.Watermark = null;
                        break;
                }
                this.InvalidateVisual();
                
            }
        }
        /// <summary>
        /// Launches the Custome Watermark dialog to get the user input.
        /// </summary>
        /// <returns>The watermark selected by the user.</returns>
        RFWatermark ShowCustomWatermarkDialog()
        {
            // The dialog receives the command service and the current watermark to start from, and
            // its owner is set to the view's window.
            RFWatermarkDialog dlg = new RFWatermarkDialog(this.CommandService,
                                        this.Watermark);
            Window w = Window.GetWindow(this);
            dlg.Owner = w;
            RFWatermark resWaterMark = dlg.ShowDialog();
            return resWaterMark;
        }
       
        /// <summary>
        /// Executes the actions taken on one of the ordering operations
        /// The details about this command is dealt within the Design assembly, so
        /// there is nothing specific to do in the context of this command.
        /// it is enough to call this base implementation.
        /// </summary>
        /// <param name="e">Event args - gives the command id which contains information about the type of
        /// ordering operation.
        /// </param>
        void OrderCommandsExecuted(RFCommandExecutedEventArgs e)
        {
            // Any exception raised while reordering is logged rather than passed back to the
            // command service.
            try
            {
                // The action will be taken only on single Components 
                // as mutiple item selection on order will lead to chaos.
                if (this.SelectionService != null && this.SelectionService.SelectionCount == 1)
                {
                    // The element's parent must be a Panel, because ZIndex is an attached property
                    // of Panel; SetItemOrder checks the same conditions again.
                    FrameworkElement activeElement = this.SelectionService.SelectedComponents().ElementAt(0) as FrameworkElement;
                    if (activeElement != null && activeElement.Parent != null && activeElement.Parent is Panel)
                    {
                        RFRibbonCommandName commandName = e.CommandId;
                        SetItemOrder(commandName);
                    }
                }
            }
            catch (Exception ex)
            {
                RFLogger.LogError(ex);
            }
        }
        #region Alignment commands

        /// <summary>
        /// Normalises the X position of the selected set of RFControls using the first selected RFcontrol as the reference
        /// </summary>
        void AlignLeftsCommandExecuted()
        {
            // Every selected element that is both a design component and a FrameworkElement takes
            // the left margin of the first such element, keeping its own top and size. The guard
            // counts all selected components, not only these elements.
            if (SelectionService != null && SelectionService.SelectedComponents().Count() > 1)
            {
                IEnumerable<FrameworkElement> selectedComps = SelectionService.SelectedComponents().OfType<IDesignComponent>().OfType<FrameworkElement>();
                FrameworkElement refComp = selectedComps.ElementAt(0);
                foreach (var item in selectedComps)
                {
                    item.Margin = new Thickness(refComp.Margin.Left, item.Margin.Top, item.Margin.Right, item.Margin.Bottom);
                }

            }
        }

        /// <summary>
        /// Normalises the Y position of the selected set of RFControls using the first selected RFcontrol as the reference
        /// </summary>
        void AlignTopsCommandExecuted()
        {
            // Same as the left alignment, but the first element's top margin is copied to all the
            // others.
            if (SelectionService != null && SelectionService.SelectedComponents().Count() > 1)
            {
                IEnumerable<FrameworkElement> selectedComps = SelectionService.SelectedComponents().OfType<IDesignComponent>().OfType<FrameworkElement>();
                FrameworkElement refComp = selectedComps.ElementAt(0);

                foreach (var item in selectedComps)
                {
                    item.Margin = new Thickness(item.Margin.Left, refComp.Margin.Top, item.Margin.Right, item.Margin.Bottom);
                }

            }
        }

        /// <summary>
        /// Normalises the X center position of the selected set of RFControls using the center point of the first selected RFcontrol as the reference
        /// </summary>
        void AlignCentersCommandExecuted()
        {
            if (SelectionService != null && SelectionService.SelectedComponents().Count() > 1)
            {
                IEnumerable<FrameworkElement> selectedComps = SelectionService.SelectedComponents().OfType<IDesignComponent>().OfType<FrameworkElement>();
                FrameworkElement refComp = selectedComps.ElementAt(0);

                // Centres are taken as left margin plus half the rendered width, and each element
                // is shifted by the difference. Example: reference left 10 and width 100 give
                // centre 60; an item at left 40 and width 20 has centre 50, so it moves by 10 to
                // left 50.
                double refCenterX = refComp.Margin.Left + (refComp.ActualWidth / 2);
                foreach (var item in selectedComps)
                {
                    double itemCenterX = item.Margin.Left + (item.ActualWidth / 2);
                    double offSet = refCenterX - itemCenterX;
                    item.Margin = new Thickness(item.Margin.Left + offSet, item.Margin.Top, item.Margin.Right, item.Margin.Bottom);
                }

            }
        }

        /// <summary>
        /// Normalises the Y center position of the selected set of RFControls using the center point of the first selected RFcontrol as the reference
        /// </summary>
        void AlignMiddlesCommandExecuted()
        {
            if (SelectionService != null && SelectionService.SelectedComponents().Count() > 1)
            {
                IEnumerable<FrameworkElement> selectedComps = SelectionService.SelectedComponents().OfType<IDesignComponent>().OfType<FrameworkElement>();
                FrameworkElement refComp = selectedComps.ElementAt(0);

                // Vertical counterpart of the centres. Example: reference top 20 and height 40
                // give middle 40; an item at top 0 and height 20 has middle 10, so it moves by 30
                // to top 30.
                double refCenterY = refComp.Margin.Top + (refComp.ActualHeight / 2);
                foreach (var item in selectedComps)
                {
                    double itemCenterY = item.Margin.Top + (item.ActualHeight / 2);
                    double offSet = refCenterY - itemCenterY;
                    item.Margin = new Thickness(item.Margin.Left, item.Margin.Top + offSet, item.Margin.Right, item.Margin.Bottom);
                }

            }
        }

        /// <summary>
        /// Normalises the X right position of the selected set of RFControls using the first selected RFcontrol as the reference
        /// </summary>
        void AlignRightsCommandExecuted()
        {
            if (SelectionService != null && SelectionService.SelectedComponents().Count() > 1)
            {
                IEnumerable<FrameworkElement> selectedComps = SelectionService.SelectedComponents().OfType<IDesignComponent>().OfType<FrameworkElement>();
                FrameworkElement refComp = selectedComps.ElementAt(0);

                // The right edge is left margin plus rendered width. Example: reference left 10
                // and width 100 give 110; an item at left 50 and width 30 ends at 80, so it moves
                // by 30 to left 80.
                double refRightX = refComp.Margin.Left + refComp.ActualWidth;
                foreach (var item in selectedComps)
                {
                    double itemRigthX = item.Margin.Left + item.ActualWidth;
                    double offSet = refRightX - itemRigthX;
                    item.Margin = new Thickness(item.Margin.Left + offSet, item.Margin.Top, item.Margin.Right, item.Margin.Bottom);
                }
            }
        }

        /// <summary>
        /// Normalises the Y bottom position of the selected set of RFControls using the first selected RFcontrol as the reference
        /// </summary>
        void AlignBottomsCommandExecuted()
        {
            if (SelectionService != null && SelectionService.SelectedComponents().Count() > 1)
            {
                IEnumerable<FrameworkElement> selectedComps = SelectionService.SelectedComponents().OfType<IDesignComponent>().OfType<FrameworkElement>();
                FrameworkElement refComp = selectedComps.ElementAt(0);

                // The bottom edge is top margin plus rendered height. Example: reference top 10
                // and height 50 give 60; an item at top 0 and height 20 ends at 20, so it moves by
                // 40 to top 40.
                double refBottomY = refComp.Margin.Top + refComp.ActualHeight;
                foreach (var item in selectedComps)
                {
                    double itemBottomY = item.Margin.Top + item.ActualHeight;
                    double offSet = refBottomY - itemBottomY;
                    item.Margin = new Thickness(item.Margin.Left, item.Margin.Top + offSet, item.Margin.Right, item.Margin.Bottom);
                }
            }
        }
        #endregion

        void InsertShapeCommandExecuted(RFCommandExecutedEventArgs e)
        {
            // The gallery item, or null when the parameter is of another type, is handed to the
            // toolbox service, which performs the shape insertion.
            ShapeGallaryItem gItem = e.CommandParameter as ShapeGallaryItem;
            CommandService.ToolBoxSrv.ExecuteTool(gItem);
        }
        void InsertImgaeCommandExecuted()
        {
            // Here the experience is that the image type is decided
            // by invoking the Open File dialog, meaning, if the user selects an image and image type
            // would be inserted in, but if the user hits Cancel then the define data file(if any) for that tool item is taken.
            try
            {
                // Ends any insert operation still in progress on the toolbox before the file
                // dialog opens.
                CommandService.ToolBoxSrv.InsertOperationCompleted();
                // The 5,5 margin is the base that GetInsertionPoint offsets from, so on an empty
                // surface the image lands at 25,25, and each later one moves 20 further right and
                // down while that spot is taken.
                RFImage img = new RFImage()
                {
                    Stretch = Stretch.Uniform,
                    Margin = new Thickness(5.0, 5.0, 0.0, 0.0)                    
                };

                OpenFileDialog ofd = new OpenFileDialog()
                {
                    Multiselect = false,
                    Filter = "Images (*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.TIF;*.TIFF)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.TIF;*.TIFF" +
                             "| All files (*.*)|*.*",
                    CheckFileExists = true,
                    CheckPathExists = true
                };                                                                                                                                 

                // The dialog returns false on cancel, and then no image is created on the surface.
                if (ofd.ShowDialog().Value)
                {                    
                    BitmapImage bitmapFromFile = ImageSourceUtility.GetBitmapImagefromFile(ofd.FileName);
                    if (bitmapFromFile != null)
                    {
                        // Large bitmaps are scaled into the 100 by 100 box; smaller ones keep
                        // their own width and height.
                        Size imageSize = GetAdjustedImageSize(bitmapFromFile.Width,
                            bitmapFromFile.Height);

                        img.Width = imageSize.Width;
                        img.Height = imageSize.Height;
                        img.Source = bitmapFromFile;
                        // The hook runs after size and source are set, so an override sees a ready
                        // image before it is placed.
                        this.OnImageInserting(img);                        
                        // After the hook the image goes on the active part as a paste does, with
                        // an Insert undo step that removes it, and is selected.
                        Point newPt = GetInsertionPoint(img, false);
                        img.Margin = new Thickness(newPt.X, newPt.Y, 0, 0);
                        var children = ActiveViewPart.Children;
                        // The undo step is registered before the add and removes this same image
                        // from the same children collection.
                        SelectionService.WorkSpaceViewModel.UndoMgr.CreateSimpleUndo(UndoModes.Insert, () => children.Remove(img));
                        children.Add(img);
                        SelectionService.SelectComponenet(img);
                    }
                }
            }
            catch (OutOfMemoryException)
            {                                
                // An OutOfMemoryException during loading is reported to the user as an unsupported
                // picture format, and no image is added. Other exception types are not caught
                // here.
                MessageBox.Show("The format of this picture is not supported." + Environment.NewLine +
                    "Please select a bmp, gif, jpg, png or tif file.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the bitmap's own size when it fits within MaximumInsertedImageSize in both
        /// directions; otherwise it scales to fit while keeping the aspect ratio.
        /// </summary>
        static Size GetAdjustedImageSize(double originalWidth, double originalHeight)
        {
            Size defaultSize = new Size(originalWidth, originalHeight);
            if (originalWidth > MaximumInsertedImageSize || originalHeight > MaximumInsertedImageSize)
            {
                // A ratio of 1 or more means a wide or square image: width becomes 100 and height
                // follows. Example: 400 by 200 has ratio 2 and gives 100 by 50; 50 by 300 has
                // ratio 1/6 and gives about 16.7 by 100.
                double iratio = originalWidth / originalHeight;
                if (iratio >= 1)
                    defaultSize = new Size(MaximumInsertedImageSize, MaximumInsertedImageSize / iratio);
                else
                    defaultSize = new Size(MaximumInsertedImageSize * iratio, MaximumInsertedImageSize);
            }
            return defaultSize;
        }

        /// <summary>
        /// Virtual implementation that enables the sub-classes to take a specific action on an Image,
        /// once it is formed.
        /// </summary>
        /// <param name="image"></param>
        protected virtual void OnImageInserting(RFImage image)
        {
            
        }
        void InsertTextBoxCommandExecuted(RFCommandExecutedEventArgs e)
        {
            // cast the server to a toogle state.
            // - just click to go into the state.
            // - press escape or click the item again to undo it.
            IRFTwoStateToolItem rfTBItem = e.CommandParameter as IRFTwoStateToolItem;
            // The parameter is a two-state tool item: checked starts the text box tool on the
            // toolbox service and unchecked cancels it. Any other parameter type does nothing.
            if (rfTBItem == null)
                return;
            if (rfTBItem.IsChecked)
            {                
                CommandService.ToolBoxSrv.ExecuteTool(rfTBItem);                
            }
            else
            {
                CommandService.ToolBoxSrv.CancelTool(rfTBItem);
            }
        }

        /// <summary>
        /// The template implementation for sub types.
        /// The call back means that the sub classes are to take actions when the
        /// user invokes a command to insert field.
        /// </summary>
        protected virtual void OnInsertFieldsCommandExecuted(RFCommandExecutedEventArgs e)
        {
            // The base implementation only ends the toolbox's insert operation; overrides decide
            // how fields are inserted.
            CommandService.ToolBoxSrv.InsertOperationCompleted();            
        }
        #endregion

        /// <summary>
        /// Alters the Z-Index of the selected instance element of RF control container
        /// </summary>
        /// <param name="ribbonCommandName">Command identifier that describes the alteration operation</param>
        void SetItemOrder(RFRibbonCommandName ribbonCommandName)
        {
            // ZIndex values are read from the attached property through Convert.ToInt32, which
            // gives 0 for elements that never had one set.
            FrameworkElement instanceElement = SelectionService.SelectedComponents().ElementAt(0) as FrameworkElement;

            if (instanceElement != null && instanceElement.Parent != null && instanceElement.Parent is Panel)
            {
                Panel surface = instanceElement.Parent as Panel;
                int currIndex = Convert.ToInt32(instanceElement.GetValue(Panel.ZIndexProperty));

                switch (ribbonCommandName)
                {
                    // Send forward takes the sibling sitting one above (currIndex + 1), puts it at
                    // currIndex, and then places the element at currIndex + 1.
                    // Example: the element at 2 and a sibling at 3 become 3 and 2.
                    case RFRibbonCommandName.SendForwardCommand:
                        foreach (UIElement childElement in surface.Children.OfType<UIElement>())
                        {
                            if (Convert.ToInt32(childElement.GetValue(Panel.ZIndexProperty)) == (currIndex + 1))
                            {
                                childElement.SetValue(Panel.ZIndexProperty, currIndex);
                            }
                        }
                        currIndex++;
                        break;
                    // Send backward takes the sibling at currIndex - 1, puts it at currIndex,
                    // and then lowers the element by one. Example: the element at 2 and a sibling
                    // at 1 become 1 and 2. The element can go below 0.
                    case RFRibbonCommandName.SendBackwardCommand:
                        foreach (UIElement childElement in surface.Children.OfType<UIElement>())
                        {
                            if (Convert.ToInt32(childElement.GetValue(Panel.ZIndexProperty)) == (currIndex - 1))
                            {
                                childElement.SetValue(Panel.ZIndexProperty, currIndex);
                            }
                        }
                        currIndex--;
                        break;
                    // Siblings above the element move down by one, and the element then goes one
                    // above the highest value still present, unless it is already higher. Example:
                    // element at 1 with siblings at 0, 2 and 3 gives siblings 0, 1 and 2 and
                    // places the element at 3.
                    case RFRibbonCommandName.BringToFrontCommand:
                        foreach (UIElement childElement in surface.Children.OfType<UIElement>())
                        {
                            if (Convert.ToInt32(childElement.GetValue(Panel.ZIndexProperty)) > currIndex)
                            {
                                childElement.SetValue(Panel.ZIndexProperty, (Convert.ToInt32(childElement.GetValue(Panel.ZIndexProperty)) - 1));
                            }
                        }
                        // The element itself is still at its old value during this scan, so it
                        // counts toward the highest value.
                        int highestZIndex = GetHighestZindex(surface);
                        if (currIndex <= highestZIndex)
                            currIndex = highestZIndex + 1;
                        break;
                    // Every sibling below the element rises by one. The element then goes one
                    // below the new lowest value, so it ends strictly under every sibling.
                    case RFRibbonCommandName.SendToBackCommand:
                        foreach (UIElement childElement in surface.Children.OfType<UIElement>())
                        {
                            if (Convert.ToInt32(childElement.GetValue(Panel.ZIndexProperty)) < currIndex)
                            {
                                childElement.SetValue(Panel.ZIndexProperty, (Convert.ToInt32(childElement.GetValue(Panel.ZIndexProperty)) + 1));
                            }
                        }
                        // The element's own value is included in this scan as well. Example:
                        // element at 2 with siblings at 0, 1 and 3 gives siblings 1, 2 and 3, the
                        // lowest is 0, and the element ends at -1.
                        int lowestZIndex = GetLowestZindex(surface);
                        if (currIndex >= lowestZIndex)
                            currIndex = lowestZIndex - 1;
                        break;
                    default:
                        break;
                }
                // The element's new ZIndex is written last, after its siblings have been shifted.
                instanceElement.SetValue(Panel.ZIndexProperty, currIndex);
            }
        }

        /// <summary>
        /// Returns the highest Z-index currently in use in a surface.
        /// </summary>
        /// <param name="surface"> Xaml Panel surface instance for which the highest z-index is to be calculated.</param>
        /// <returns>Highest Z-Index currenlty used by any member of the Panel surface</returns>
        private static int GetHighestZindex(Panel surface)
        {
            // The aggregate is seeded with 0, so the result is never below 0, even when every
            // child has a negative ZIndex.
            return surface.Children.OfType<UIElement>().Aggregate(0, (int current, UIElement item) =>
                Math.Max(current, Convert.ToInt32(item.GetValue(Panel.ZIndexProperty))));
        }

        /// <summary>
        /// Returns the lowes Z-index currently in use in a surface
        /// </summary>
        /// <param name="surface"> Xaml Panel Surface instance for which the lowest z-index is to be calculated</param>
        /// <returns>Lowest Z-Index currently used by any member of the Panel surface</returns>
        private static int GetLowestZindex(Panel surface)
        {
            // The aggregate is seeded with 0, so the result is never above 0. When all ZIndex
            // values are 0 or more, send-to-back puts the element at -1.
            return surface.Children.OfType<UIElement>().Aggregate(0, (int current, UIElement item) =>
                Math.Min(current, Convert.ToInt32(item.GetValue(Panel.ZIndexProperty))));
        }

        /// <summary>
        /// A Virtual method to override in subclasses.
        /// In a general implementation of RF project system in WPF, the win keyboard event
        /// will be dealt, one sep later than the component control event, which means intercepting this
        /// event at the master window will intervene into any child control(e.g. DataGrid in Report controls)
        /// doing the default behaviour. This control has a requirement in the project that even if the report
        /// is in designer mode enables the edit operallty, such as not to intercept all the control key strokes in the
        /// grid but pass through to the inner datagrid. So here the sub classes are given the option to decide
        /// to intercept the master key down event.
        /// In this base implementation, no action is taken.
        /// </summary>
        protected virtual void OnWinPreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Determines Left and top to position element in the center of switch pressed surface
        /// </summary>        
        /// <param name="originalElement"> Framework Element that is inserted or pasted to figure out the insertion position.</param>
        private Point GetInsertionPoint(FrameworkElement originalElement, bool useMousePointToInsert)
        {
            // Chooses where an inserted or pasted element goes: at the point where the context
            // menu opened when that is asked for, otherwise diagonally offset from the element's
            // current margin. An RFException in between is logged and gives 20,20.
            RFDesignerCanvas activeSurface = this.ActiveViewPart;
            try
            {
                // The menu has closed when its command runs, so the point where it opened is used.
                RFContextMenu cm = GetActiveContextMenu(activeSurface) as RFContextMenu;
                // OpenedAt is in the coordinates of the menu's placement target, and
                // TranslatePoint converts it to the active surface.
                if (cm != null && useMousePointToInsert)
                    return cm.PlacementTarget.TranslatePoint(cm.OpenedAt, activeSurface);

                Thickness currThick = originalElement.Margin;
                Point newPt = new Point(currThick.Left + 20, currThick.Top + 20);
                bool moveNext = true;
                while (moveNext)
                {
                    // Steps 20 right and 20 down until no element on the surface has exactly that
                    // left and top margin. Example: an element at 10,10 gives 30,30; if another
                    // element already sits at 30,30 the result is 50,50.
                    moveNext = activeSurface.Children.OfType<FrameworkElement>().Any
                        (f => f.Margin.Left == newPt.X && f.Margin.Top == newPt.Y);
                    if (moveNext)
                    {
                        newPt.X += 20;
                        newPt.Y += 20;
                    }
                }
                return newPt;
            }
            catch (RFException rfe)
            {
                RFLogger.LogError(rfe);
            }
            return new Point(20, 20);
        }

        /// <summary>
        /// The active surface's own context menu is used first, then its direct parent's; deeper
        /// ancestors are not searched, and null is returned when neither has one.
        /// </summary>
        private static ContextMenu GetActiveContextMenu(FrameworkElement activeSurface)
        {
            if (activeSurface == null)
                return null;

            if (activeSurface.ContextMenu != null)
                return activeSurface.ContextMenu;

            FrameworkElement parent = activeSurface.Parent as FrameworkElement;
            if (parent != null && parent.ContextMenu != null)
            {
                return parent.ContextMenu;
            }
            return null;
        }

        /// <summary>
        /// Encapsulates View UI Implementation
        /// </summary>
        public RFViewBase()
            : this(ViewMode.View)
        { }

        /// <summary>
        /// Backing store for PageColor, white by default.
        /// </summary>
        Brush _PageColor = Brushes.White;
        /// <summary>
        /// Backing store for Orientation. Portrait by default, so GetPageSize uses media width by
        /// media height until the orientation changes.
        /// </summary>
        PageOrientation _pageOrientation = PageOrientation.Portrait;


        /// <summary>
        /// A concrete implementation of the View.
        /// Serves as a base class that encapsules UI and some design time behaviour services.
        /// Sub classes with different modes may override virtual methods of this class to get different functionality.
        /// The print functionality, email/fax delivery, database field transformations and such.
        /// The design time services allow deisgn-time functionalities like, overriding commands and behaviour.
        /// The design time services include - Cut/Copy/Paste/delete operation of controls, alignments and other formatting operations.
        /// Eg: Some of the functionalities that would override base implementation would be selection Limiting and certain 
        /// preview things.
        /// </summary>
        /// <param name="mode">An enumeration describing the mode in which the view is supposed to be in.</param>
        public RFViewBase(ViewMode mode)
        {
            // Initialise the HSV container.
            // As HSV is horizontal Split View, it is guranteed to have 3 items,
            // Header, Body and Footer.

            ViewParts = new ViewDefinition(this);

            // Initialise the Mode.
            this.Mode = mode;

            // ViewParts is created above before Mode is assigned, because a Design mode raises
            // OnViewModeChanged, which walks Parts, and the PageColor setter below writes each
            // part's background.
            this.LoasAsCustomReport = false;

            this.ShowZebraStripesInGrids = false;
            // The DataContext for a view may be set at any later stage, so this is a way to 
            // intercept the event and do need full. Sub classes can supply whatever action needed
            // when the Data Context is changed.
            this.DataContextChanged += OnRFViewBaseDataContextChanged;

            // The view's style is looked up by type and set as a local value, which takes
            // precedence over any implicit style for the type.
            Style viewStyle = ResourcesFactory.GetStyle(typeof(RFViewBase));
            this.SetValue(FrameworkElement.StyleProperty, viewStyle);

            // Sets the default page size to the view.
            this.PageMediaSize = RFPageInfoFactory.DefaultPageSize;
            // Sets the default page margin as 0.5 inch
            this.PageMargin = RFPageInfoFactory.DefaultPageMargin.Value;
            // The margin name is stored alongside the thickness so that both describe the same
            // default margin.
            this.MarginName = RFPageInfoFactory.DefaultPageMargin.Name;
            // PageColor is set after size and margin; its setter paints the view background and
            // makes the three parts transparent.
            this.PageColor = Brushes.White;

            this.ViewParts.Body.Background = Brushes.Transparent;
            this.ViewParts.Header.Background = Brushes.Transparent;
            this.ViewParts.Footer.Background = Brushes.Transparent;
            // Command wiring and thumb visibility wait for Loaded, when the template has been
            // applied and a window can be found.
            this.Loaded += RFViewBaseLoaded;            
        }

        /// <summary>
        /// Wires the commands again now that the window exists for the key handler, shows or hides
        /// the resize thumbs for the current mode, and pins an automatic footer height to its
        /// rendered height. The footer part then gets the same height, so later drags and
        /// OnApplyTemplate start from a number.
        /// </summary>
        void RFViewBaseLoaded(object sender, RoutedEventArgs e)
        {
            this.InitialiseDesignCommands(true);
            SetDesignTimeControlsVisibility();
            if (this.FooterAreaContainer != null && double.IsNaN(FooterAreaContainer.Height))
            {
                double currentHeight = FooterAreaContainer.ActualHeight;                
                if (currentHeight > 0)
                {                    
                    FooterAreaContainer.Height = currentHeight;
                    this.ViewParts.Footer.Height = currentHeight;
                }
            }
        }

        /// <summary>
        /// When the data context is changed, the sub classes are given the opprtunity to do
        /// new actions suiting for their purpose.
        /// This implementation sets the ready watched model types and react to some common proeprties.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnRFViewBaseDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a workspace view model is accepted; any other or a null context, including the
            // null that CleanObjects assigns, leaves the stored models unchanged. The workspace is
            // stored first because InitialiseCommands looks services up through it, and design
            // commands are wired last because they need the command service.
            if (e.NewValue != null && e.NewValue is IRFWorkspaceViewModel)
            {
                this.WorkspaceViewModel = e.NewValue as IRFWorkspaceViewModel;
                this.DataViewModel = this.WorkspaceViewModel.DataViewModel;
                OnViewDataContextChanged(e);
                InitialiseCommands();
                InitialiseDesignCommands(true);                
            }
        }

        /// <summary>
        /// Subclasses may override this class to get an opportunity to react to any DataContext changed events.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnViewDataContextChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Initialises commonly used services.
        /// </summary>
        protected void InitialiseCommands()
        {
            // The as casts mean that a service of a different implementation type gives null, and
            // design command wiring then stays off.
            this.CommandService = this.GetService(typeof(IRFCommandService)) as DesignerCommandService;
            this.SelectionService = this.GetService(typeof(IRFComponentSelectionService)) as ComponentSelectionService;
        }

        public IRFWorkspaceViewModel WorkspaceViewModel { get; private set; }
        public IRFDataViewModel DataViewModel { get; private set; }

        /// <summary>
        /// The header grows by the drag's vertical change. Growing is refused when IsResizeAllowed
        /// is false, and any height that would leave the body less than MinimumBodyHeight is
        /// refused. Example: with a view 1000 tall and a footer 150 tall, the header may reach at
        /// most 750.
        /// </summary>
        void OnHeaderThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                // An automatic height is pinned to the rendered height first, so the delta can be
                // added to a number.
                if (double.IsNaN(HeaderAreaContainer.Height))
                {
                    HeaderAreaContainer.Height = HeaderAreaContainer.ActualHeight;
                }
                double currHeight = HeaderAreaContainer.Height + e.VerticalChange;

                bool vertChange = true;
                if (e.VerticalChange > 0 && this.IsResizeAllowed == false)
                    vertChange = false;

                double vsHeight = double.IsNaN(this.Height) ? this.ActualHeight : this.Height;
                double fcHeight = double.IsNaN(FooterAreaContainer.Height) ? FooterAreaContainer.ActualHeight : FooterAreaContainer.Height;

                if (currHeight > (vsHeight - (fcHeight + MinimumBodyHeight)))
                    vertChange = false;

                // Non-positive heights are ignored. The header part's Height is kept equal to its
                // container's, so OnApplyTemplate can restore it from the part.
                if ((currHeight > 0) & vertChange)
                {
                    HeaderAreaContainer.Height = currHeight;
                    this.ViewParts.Header.Height = currHeight;
                }
            }
            catch (RFException rfe)
            {
                RFLogger.LogError(rfe);
            }
        }

        void OnFooterThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                if (double.IsNaN(FooterAreaContainer.Height))
                {
                    FooterAreaContainer.Height = FooterAreaContainer.ActualHeight;
                }
                // The delta is subtracted, so dragging up (a negative change) enlarges the footer.
                // Example: a footer of 150 dragged by -20 becomes 170. The limits mirror the
                // header's, using the header height.
                double currHeight = FooterAreaContainer.Height - e.VerticalChange;

                bool vertChange = true;
                if (e.VerticalChange < 0 && this.IsResizeAllowed == false)
                    vertChange = false;

                double vsHeight = double.IsNaN(this.Height) ? this.ActualHeight : this.Height;
                double hcHeight = double.IsNaN(HeaderAreaContainer.Height) ? HeaderAreaContainer.ActualHeight : HeaderAreaContainer.Height;

                if (currHeight > (vsHeight - (hcHeight + MinimumBodyHeight)))
                    vertChange = false;

                if ((currHeight > 0) & vertChange)
                {
                    FooterAreaContainer.Height = currHeight;
                    this.ViewParts.Footer.Height = currHeight;
                }
            }
            catch (RFException rfe)
            {
                RFLogger.LogError(rfe);
            }
        }

        /// <summary>
        /// The element with the greatest top margin is taken as the last one in the body, and its
        /// bottom, top plus rendered height, must stay within 25 units of the body's bottom.
        /// Example: a body 500 tall gives a limit of 475; an element at top 400 and 90 high ends at
        /// 490, so growing the header or footer is refused.
        /// </summary>
        bool IsResizeAllowed
        {
            get
            {
                var bottomLimit = this.BodyAreaContainer.ActualHeight - 25;
                if (this.BodyItems.Count > 0)
                {
                    var lastControl = this.BodyItems.OfType<FrameworkElement>().OrderByDescending(e => e.Margin.Top).Take(1).SingleOrDefault();

                    if (lastControl != null)
                    {
                        var lastEleHeight = lastControl.Margin.Top + lastControl.ActualHeight;
                        if (bottomLimit < lastEleHeight)
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Both services are set by InitialiseCommands and stay null until a workspace view model
        /// arrives; most handlers check for null before using them.
        /// </summary>
        protected DesignerCommandService CommandService { get; private set; }
        protected ComponentSelectionService SelectionService { get; private set; }

        /// <summary>
        /// Excluded from XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public ViewDefinition ViewParts
        {
            get;
            set;
        }

        [XmlIgnore]
        public Collection<RFViewPartBase> Parts
        {
            get
            {
                // Built on first access from the header, body and footer current at that moment,
                // in that order; the collection is then kept.
                return _parts ?? (_parts = new Collection<RFViewPartBase>()
                { this.ViewParts.Header, this.ViewParts.Body, this.ViewParts.Footer });
            }
        }

        /// <summary>
        /// The three containers are found by name in the control template and hold the header, body
        /// and footer parts; they stay null until OnApplyTemplate finds them.
        /// </summary>
        public HeaderedContentControl HeaderAreaContainer { get; private set; }

        public HeaderedContentControl BodyAreaContainer { get; private set; }

        public HeaderedContentControl FooterAreaContainer { get; private set; }

        protected DockPanel PART_DockPanel { get; set; }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The ?? keeps values found by an earlier template application, so a later one does
            // not replace them.
            this.PART_DockPanel = this.PART_DockPanel ?? (this.Template.FindName("PART_Panel", this) as DockPanel);

            this.HeaderAreaContainer = this.HeaderAreaContainer ?? (this.Template.FindName("PART_Header", this) as HeaderedContentControl);
            this.BodyAreaContainer = this.BodyAreaContainer ?? (this.Template.FindName("PART_Body", this) as HeaderedContentControl);
            this.FooterAreaContainer = this.FooterAreaContainer ?? (this.Template.FindName("PART_Footer", this) as HeaderedContentControl);

            // Thumb hooking and part placement happen only when all three containers exist. The
            // body container's header thumb resizes the header part and the footer container's
            // header thumb resizes the footer part.
            if (this.HeaderAreaContainer != null && this.BodyAreaContainer != null && this.FooterAreaContainer != null)
            {
                (this.BodyAreaContainer.Header as Thumb).DragDelta += OnHeaderThumbDragDelta;
                (this.FooterAreaContainer.Header as Thumb).DragDelta += OnFooterThumbDragDelta;

                if (this.ViewParts != null)
                {
                    // Background transparent specified supports drag & drop on view parts and use of RFViewBase background propery.

                    if (this.ViewParts.Header != null)
                    {
                        this.ViewParts.Header.Background = Brushes.Transparent;
                        this.ViewParts.Header.HorizontalAlignment = HorizontalAlignment.Stretch;
                        this.ViewParts.Header.VerticalAlignment = VerticalAlignment.Stretch;
                        // Each part becomes the content of its container, and an explicit header
                        // height becomes the container's height.
                        this.HeaderAreaContainer.Content = this.ViewParts.Header;

                        if (!double.IsNaN(this.ViewParts.Header.Height)) // Take default height from Header.Height
                        {
                            this.HeaderAreaContainer.Height = this.ViewParts.Header.Height;
                        }
                    }
                    if (this.ViewParts.Body != null)
                    {
                        this.ViewParts.Body.HorizontalAlignment = HorizontalAlignment.Stretch;
                        this.ViewParts.Body.VerticalAlignment = VerticalAlignment.Stretch;
                        this.ViewParts.Body.Background = Brushes.Transparent;
                        
                        // The body gets no explicit height, so it takes the space the header and
                        // footer leave.
                        this.BodyAreaContainer.Content = this.ViewParts.Body;
                    }
                    if (this.ViewParts.Footer != null)
                    {
                        this.ViewParts.Footer.Background = Brushes.Transparent;
                        this.ViewParts.Footer.HorizontalAlignment = HorizontalAlignment.Stretch;
                        this.ViewParts.Footer.VerticalAlignment = VerticalAlignment.Stretch;
                        this.FooterAreaContainer.Content = this.ViewParts.Footer;

                        // An explicit Footer height (a loaded view's) is used as the footer area height.
                        if (!double.IsNaN(this.ViewParts.Footer.Height))
                        {
                            this.FooterAreaContainer.Height = this.ViewParts.Footer.Height;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Children elements in the HeaderArea.
        /// </summary>
        public virtual UIElementCollection HeaderItems
        {
            get
            {
                // Returns the header part's own children, so adding an element here places it on
                // the header canvas.
                return ViewParts.Header.Children;
            }
        }

        /// <summary>
        /// Returns Children elements in the Body Area
        /// </summary>
        public virtual UIElementCollection BodyItems
        {
            get
            {
                // The body part's children; IsResizeAllowed reads this collection to find the
                // lowest element.
                return ViewParts.Body.Children;
            }
        }

        /// <summary>
        /// Returns Children elements in the Footer Area
        /// </summary>
        public virtual UIElementCollection FooterItems
        {
            get
            {
                return ViewParts.Footer.Children;
            }
        }

        /// <summary>
        /// Returns the part set through SetActiveSurface or the setter. When none is set, Design
        /// mode gives the body and View mode gives null, which disables paste, insert and the other
        /// commands that need an active part.
        /// </summary>
        public RFViewPartBase ActiveViewPart
        {
            get
            {
                // In design mode the body is the active part until the user works on another.
                return this._activeViewPart ?? (this.Mode == ViewMode.Design ? this.ViewParts.Body : null);
            }
            set
            {
                this._activeViewPart = value;
            }
        }

        /// <summary>
        /// Colour of the paper
        /// </summary>
        public Brush PageColor
        {
            get
            {
                return this._PageColor;
            }
            set
            {
                this._PageColor = value;
                // The colour is painted on the view itself. The parts are kept transparent so it
                // shows through them, and OnRender draws it again as the first rectangle.
                this.Background = this._PageColor;

                this.ViewParts.Body.Background = Brushes.Transparent;
                this.ViewParts.Header.Background = Brushes.Transparent;
                this.ViewParts.Footer.Background = Brushes.Transparent;

                this.InvalidateVisual();
            }
        }

        private Collection<RFViewPartBase> _parts;
        private RFViewPartBase _activeViewPart;
        private Thickness _pageMargin;

        /// <summary>
        /// Sets the Active surface when the report view is in designmode.
        /// The part of the view in which the designer operation take place is
        /// referred to as the Active Surface.
        /// </summary>
        /// <param name="surface">Active Design Surface.</param>
        internal void SetActiveSurface(RFDesignerCanvas surface)
        {
            // A canvas that is not a view part gives null, so the getter falls back to the body in
            // Design mode.
            this._activeViewPart = surface as RFViewPartBase;
        }

        internal void SetInsertItemCursor(bool inserting)
        {
            // While inserting, all three parts and the active part show a cross cursor; clearing
            // sets them all back to null.
            if (inserting)
            {
                ViewParts.Header.CustomCursor = Cursors.Cross;
                ViewParts.Body.CustomCursor = Cursors.Cross;
                ViewParts.Footer.CustomCursor = Cursors.Cross;

                if (ActiveViewPart != null)
                    ActiveViewPart.CustomCursor = Cursors.Cross;
            }
            else
            {
                ViewParts.Header.CustomCursor = null;
                ViewParts.Body.CustomCursor = null;
                ViewParts.Footer.CustomCursor = null;

                if (ActiveViewPart != null)
                    ActiveViewPart.CustomCursor = null;
            }
        }


        /// <summary>
        /// Retrieves a Size that represents size of the view that is given to a view for printing,
        /// end to end with margins. On page printing role will utilise this method.
        /// </summary>
        public Size PageSizeAsPortrait
        {
            // Returns the view's Width and Height as they would be in portrait. Example: a
            // landscape view 1000 wide and 700 tall returns 700 by 1000. The setter applies the
            // same swap, so a portrait size is stored rotated when the view is landscape.
            get
            {
                double w = 0, h = 0;
                w = this.Width;
                h = this.Height;

                if (this.Orientation != PageOrientation.Portrait)
                {
                    double tW = w;
                    w = h;
                    h = tW;
                }

                return new Size(w, h);
            }
            set
            {
                double w = value.Width;
                double h = value.Height;
                if (this.Orientation != PageOrientation.Portrait)
                {
                    double tW = w;
                    w = h;
                    h = tW;
                }
                this.Width = w;
                this.Height = h;
                InvalidateVisual();
                InvalidateArrange();
            }
        }

        /// <summary>
        /// Page Size is retrieved as PageMediaSizeName
        /// </summary>
        public PageMediaSize PageMediaSize
        {
            get
            {
                return this._pageMediaSize;
            }
            set
            {
                // Accepted only when both media dimensions are present. PageMediaSize values are
                // in 1/96 inch, so they become the view's Width and Height directly, swapped for
                // landscape by GetPageSize. A rejected value leaves the previous size.
                if (value != null && value.Height != null && value.Width != null)
                {
                    _pageMediaSize = value;
                    Size sz = GetPageSize(_pageMediaSize);
                    if (sz != System.Windows.Size.Empty)
                    {
                        this.Width = sz.Width;
                        this.Height = sz.Height;
                    }
                }
                InvalidateVisual();
                InvalidateArrange();
            }
        }

        /// <summary>
        /// Portrait gives media width by height and landscape gives height by width. Without both
        /// dimensions, or for another orientation, it returns Size.Empty, and callers then keep
        /// their current size.
        /// </summary>
        System.Windows.Size GetPageSize(PageMediaSize pageMediaSize)
        {
            if (pageMediaSize.Width.HasValue && pageMediaSize.Height.HasValue)
            {
                if (this.Orientation == PageOrientation.Portrait)
                {
                    return new System.Windows.Size(pageMediaSize.Width.Value, pageMediaSize.Height.Value);
                }
                else if (Orientation == PageOrientation.Landscape)
                {
                    return new System.Windows.Size(pageMediaSize.Height.Value, pageMediaSize.Width.Value);
                }
            }

            return System.Windows.Size.Empty;

        }

        private PageMediaSize _pageMediaSize = null;
        /// <summary>
        /// Orientation - Portriat or Landscape.
        /// </summary>
        public PageOrientation Orientation
        {
            // Any real change swaps Width and Height, because both branches exchange them.
            // Example: portrait 794 by 1123 switched to landscape becomes 1123 by 794, and
            // switching back restores it.
            get
            {
                return this._pageOrientation;
            }
            set
            {
                if (_pageOrientation != value)
                {
                    _pageOrientation = value;
                    double h = this.Height;
                    double w = this.Width;

                    switch (_pageOrientation)
                    {
                        case PageOrientation.Landscape:
                            this.Width = h;
                            this.Height = w;

                            break;
                        case PageOrientation.Portrait:
                            this.Width = h;
                            this.Height = w;

                            break;
                    }
                    InvalidateVisual();
                    InvalidateMeasure();
                    InvalidateArrange();
                }
            }
        }

        /// <summary>
        /// The media size in the current orientation, or the rendered size when no media size with
        /// both dimensions is set.
        /// </summary>
        public Size PageSize
        {
            get
            {
                if (PageMediaSize != null && PageMediaSize.Width != null && PageMediaSize.Height != null)
                {
                    Size sz = GetPageSize(_pageMediaSize);
                    if (sz == System.Windows.Size.Empty)
                        return new Size(this.ActualWidth, this.ActualHeight);
                    return sz;
                }
                
                return new Size(this.ActualWidth, this.ActualHeight);
            }
        }

        /// <summary>
        /// Only this class and subclasses set the name, through the constructor or SetPageMargin.
        /// </summary>
        public PageMarginName MarginName { get; protected set; }

        /// <summary>
        /// The margin becomes the view's Padding, so the parts sit inside it, and OnRender draws
        /// the dashed guides at the same offsets.
        /// </summary>
        public Thickness PageMargin
        {
            get
            {
                return this._pageMargin;
            }
            set
            {
                this._pageMargin = value;
                this.Padding = this._pageMargin;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// A null margin is ignored, leaving both the thickness and the name as they were.
        /// </summary>
        internal void SetPageMargin(RFPageMargin pageMargin)
        {
            if (pageMargin != null)
            {
                PageMargin = pageMargin.Value;
                MarginName = pageMargin.Name;
            }
        }

        /// <summary>
        /// The watermark realted methods will use a Rendering invocation, works
        /// where the underlying form is a surface grid.
        /// </summary>
        public RFWatermark Watermark { get; set; }

        /// <summary>
        /// The base implementation of the Watermark rendering method.
        /// The derived classes can override this method and selectively perform:
        /// The base is invoked as the last part of the OnRender method or base.OnRender(dc)
        /// is not invoke all.
        /// A basic concept of rendering is retained here, where any RF view rendering is considered
        /// a class level operation, that can co-exist with any behaviour change at points of time.
        /// 
        /// The 1st step is to invoke the view object to render itself, which renders its own sub elements.
        /// ( ex.,
        ///    protected override void OnRender(DrawingContext drawingContext)
        ///    {
        ///        // invoke rendering on the idnividuals.
        ///        base.OnRender(drawingContext);
        ///        //View ui layout renderig
        ///        RenderWaterMark(drawingContext);
        ///                
        ///        //the default drawings like margins and such --> dictated by the design data.
        ///    }
        /// 
        /// The effect would peserve the desired effect irrespective of where the render function is.
        /// 
        /// </summary>
        /// <param name="dc">DrawingContext passed on by the view rendering.</param>
        protected virtual void RenderWaterMark(DrawingContext dc)
        {
            // A text watermark is drawn centred, bold, in its colour at its opacity, rotated about
            // the centre when diagonal. A picture watermark is stretched over the whole view at
            // its opacity. Any other watermark type draws nothing.
            if (this.Watermark != null)
            {
                if (this.Watermark is RFTextWatermark)
                {                   
                    RFTextWatermark rftw = this.Watermark as RFTextWatermark;
                    // A -45 degree rotation about the view centre makes the text rise from lower
                    // left to upper right; the matching Pop after drawing keeps the transform off
                    // later drawing.
                    if (rftw.IsDiagonal)
                        dc.PushTransform(new RotateTransform(-45, this.ActualWidth / 2, this.ActualHeight / 2));
                    
                    // A new brush copies the watermark's colour, so setting Opacity does not
                    // change the brush stored on the watermark. TextColor must be a
                    // SolidColorBrush for this cast.
                    SolidColorBrush textForegound = new SolidColorBrush(((SolidColorBrush)rftw.TextColor).Color);
                    textForegound.Opacity = rftw.Opacity;
                    FormattedText ft = new FormattedText(rftw.Text, CultureInfo.CurrentUICulture,
                         System.Windows.FlowDirection.LeftToRight, new Typeface(rftw.FontFamily,
                        FontStyles.Normal,
                        FontWeights.Bold,
                        FontStretches.Normal), rftw.FontSize, textForegound, 
                            VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    // Subtracting half the text's measured width and height from the centre
                    // centres the text on the page.
                    dc.DrawText(ft, new Point(this.ActualWidth / 2 - ft.Width / 2, this.ActualHeight / 2 - ft.Height / 2));

                    if (rftw.IsDiagonal)
                        dc.Pop();
                }
                else if(this.Watermark is RFPictureWatermark)
                {

                    RFPictureWatermark rfPw = this.Watermark as RFPictureWatermark;
                    // The opacity pushed here applies only to the image and is popped straight
                    // after it.
                    dc.PushOpacity(rfPw.Opacity);
                    dc.DrawImage(rfPw.Image, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
                    dc.Pop();
                }
            }
        }
        /// <summary>
        /// The page colour comes first and the watermark next, then the base rendering; the frame
        /// and margin guides are drawn last, on top of everything else.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(this.PageColor, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Transparent, 1),
                new Rect(0, 0, this.ActualWidth, this.ActualHeight));

            RenderWaterMark(drawingContext);

            base.OnRender(drawingContext);
            drawingContext.DrawRectangle(Brushes.Transparent, new System.Windows.Media.Pen(Brushes.DarkGray, 1.5), 
                new Rect(0, 0, this.ActualWidth, this.ActualHeight));

            // Four dashed light-blue lines span the full page at PageMargin offsets from the top,
            // bottom, left and right edges.
            drawingContext.DrawLine(new System.Windows.Media.Pen(System.Windows.Media.Brushes.LightBlue, 1.5)
            { DashStyle = DashStyles.Dash },                      
                        new Point(0, PageMargin.Top), new Point(ActualWidth, PageMargin.Top));

            drawingContext.DrawLine(new Pen(System.Windows.Media.Brushes.LightBlue, 1.5)
            { DashStyle = DashStyles.Dash },
                        new Point(0, ActualHeight - PageMargin.Bottom), new Point(ActualWidth, ActualHeight - PageMargin.Bottom));
                                            

            drawingContext.DrawLine(new System.Windows.Media.Pen(System.Windows.Media.Brushes.LightBlue, 1.5)
            { DashStyle = DashStyles.Dash }, 
                        new Point(PageMargin.Left, 0),
                        new Point(PageMargin.Left, ActualHeight));


            drawingContext.DrawLine(new System.Windows.Media.Pen(Brushes.LightBlue, 1.5)
            { DashStyle = DashStyles.Dash }, 
                            new Point(ActualWidth - PageMargin.Right, 0), 
                            new Point(ActualWidth - PageMargin.Right, ActualHeight));
        }

        /// <summary>
        /// Paints the page colour and the watermark as OnRender does, for a print page of the
        /// view's size; the border and margin guides are left out.
        /// </summary>
        internal void RenderPageBackground(DrawingContext drawingContext)
        {
            // No pen is passed, so the page rectangle has no outline.
            drawingContext.DrawRectangle(this.PageColor, null, new Rect(0, 0, this.ActualWidth, this.ActualHeight));
            RenderWaterMark(drawingContext);
        }

        #region IRFDocument Members

        /// <summary>
        /// Returns the Header collection, Body collection and Footer collection from
        /// the internal collection.
        /// </summary>        
        [XmlIgnore]
        public IEnumerable<IRFDocumentPart> DocumentParts
        {
            // The same three parts as Parts, exposed through the document interface.
            get { return Parts; }
        }

        public virtual bool IsProcessed
        {
            get
            {
                // The base view never reports itself as processed; subclasses may override this.
                return false;
            }
        }

        /// <summary>
        /// Not Supported.
        /// </summary>
        public void SaveMe()
        {
        }


        /// <summary>
        /// Page Size is retrieved as PageMediaSizeName
        /// </summary>
        public PageMediaSizeName PageSizeName
        {
            get
            {
                // Falls back to ISO A4 when no media size or no size name is set.
                return PageMediaSize == null || PageMediaSize.PageMediaSizeName == null ? PageMediaSizeName.ISOA4 : PageMediaSize.PageMediaSizeName.Value;
            }
        }

        /// <summary>
        /// locates a service from within the the surface data context.
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public object GetService(Type serviceType)
        {
            // Services come from the workspace view model, so before a workspace DataContext
            // arrives every lookup returns null.
            if (this.WorkspaceViewModel != null)
            {
                return this.WorkspaceViewModel.GetService(serviceType);
            }
            else
            {
                return null;
            }
        }

        public Size ActualSize
        {
            get
            {
                // The rendered size, which is 0 by 0 before layout.
                return new Size(this.ActualWidth, this.ActualHeight);
            }
        }
        #endregion

        #region View Mode related items

        /// <summary>
        /// An implementation based on DependencyProperty to retrieve
        /// Mode property that decides functioanlity based on runtime/design time(designer) settings.
        /// Sub classes may override the OnMode.. property to introduce additional behaviour.
        /// </summary>
        public ViewMode Mode
        {
            get
            {
                
                // Backed by ModeProperty, so setting it runs OnModeChanged whenever the value
                // actually changes.
                return (ViewMode)GetValue(ModeProperty);
            }
            set
            {
                SetValue(ModeProperty, value);
            }
        }
        /// <summary>
        /// Forwards the change to the instance; objects of other types are ignored.
        /// </summary>
        static void OnModeChanged(DependencyObject dObj, DependencyPropertyChangedEventArgs args)
        {
            if (dObj is RFViewBase)
            {
                (dObj as RFViewBase).OnViewModeChanged(dObj, args);
            }
        }
        static object OnCoerceMode(DependencyObject dObj, object obj)
        {
            return obj;
        }

        public override bool CanZoom
        {
            get
            {                
                // The view always reports that it can be zoomed.
                return true;
            }
        }

        /// <summary>
        /// A virtual method that enables its sub classes to do initialisation functioanlity,
        /// such as Attaching and detaching commands.
        /// It enforces certain basic functionalities on sub classes - ie., the base implementation
        /// should be invoked.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="args">Event arguments.</param>
        public event EventHandler ViewModeChanged;
        public virtual void OnViewModeChanged(DependencyObject view, DependencyPropertyChangedEventArgs args)
        {            
            // Thumbs are shown or hidden first, then commands are wired again, then every form
            // control in the three parts is switched to the view's mode, and finally
            // ViewModeChanged is raised. Overrides that skip the base lose all four steps.
            this.SetDesignTimeControlsVisibility();
            this.InitialiseDesignCommands(true);
            // The form controls of the parts follow the view's mode.
            foreach (IFormControl control in this.Parts.SelectMany(p => p.Children.OfType<IFormControl>()))
                control.Mode = this.Mode;
            if (this.ViewModeChanged != null)
                this.ViewModeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Set the display(visibility) of the thumbs used for resizing header, body and footer.
        /// </summary>
        void SetDesignTimeControlsVisibility()
        {
            // Returns until the template has provided all three containers. Leaving Design mode
            // also clears the selection, so no component stays selected in View mode.
            if(this.BodyAreaContainer == null || this.FooterAreaContainer == null || this.HeaderAreaContainer == null)
                return;

            Visibility visibility;

            if (this.Mode == ViewMode.Design)
                visibility = Visibility.Visible;
            else
            {
                visibility = Visibility.Collapsed;
                if (this.SelectionService != null)
                    this.SelectionService.ClearSelection();
            }

            (this.BodyAreaContainer.Header as Thumb).Visibility = visibility;
            (this.FooterAreaContainer.Header as Thumb).Visibility = visibility;
            (this.HeaderAreaContainer.Header as Thumb).Visibility = visibility;
        }
        #endregion

        /// <summary>
        /// To Indicate the report as the Custom report when this is TRUE
       /// </summary>
        public bool LoasAsCustomReport { get; set; }

        /// <summary>
        /// Starts false; set from outside the view.
        /// </summary>
        public bool ShowZebraStripesInGrids { get; set; }

        public IRFApplicationWindow OwnerAppWindow { get; set; }

        #region Layout
        /// <summary>
        /// Plain overridden auto-property; the view keeps whatever id it is given.
        /// </summary>
        public override string RFControlId { get; set; }

        public override void CleanObjects()
        {
            // Setting DataContext to null raises the DataContext change, which the handler
            // ignores, so the stored workspace and services remain.
            this.DataContext = null;
            // Clearing Mode returns it to its default, View, which raises the mode change handling
            // once more and re-attaches the command handlers, so they are removed after it.
            this.ClearValue(RFViewBase.ModeProperty);
            this.RemoveHandlers();
        }
        #endregion

        #region IRFDisposable Members

        public void Dispose()
        {
            // Disposal does only what CleanObjects does.
            this.CleanObjects();
        }

        #endregion           

        #region ISeparatePages Members

        /// <summary>
        /// Plain flags for the separate pages interface; the view itself does not read them.
        /// </summary>
        public bool IsSeparatePagesDesired { get; set; }

        public bool IsSeparatePagesEnabled { get; set; }        

        #endregion
    }
}
