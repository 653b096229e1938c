/*
 * Declares the selection contract of a design surface: members to replace, grow, shrink, clear or
 * fill the selection, to read it back, and an event that lets listeners learn when it changed.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;

namespace VALNEVIK.Brivodex.RF.API.Core.Services
{
    /// <summary>
    /// Tracks the components selected on the design surface.
    /// </summary>
    public interface IRFComponentSelectionService : IRFService
    {
        event EventHandler SelectionChanged;

        ISelectableComponent CurrentlySelectedItem { get; }

        int SelectionCount { get; }

        IEnumerable<ISelectableComponent> SelectedComponents();

        /// <summary>
        /// The name is spelled as it stands; implementers must match it exactly.
        /// </summary>
        void SelectComponenet(ISelectableComponent item);

        void AddToSelection(ISelectableComponent component);

        void RemoveFromSelection(ISelectableComponent item);

        void ClearSelection();

        void SelectAll();
    }
}
