/*
 * Wraps the selection list held in the input selection model with queries and edits on board
 * coordinates. The single-coordinate methods reject null: IsSelected returns false, and add and
 * remove do nothing.
 */
using m3core.v3.cmp;
using Common.Tools.Collections.List;
using Modules.Game.Core.Context;
using Modules.Game.Core.Service.Base;

namespace Modules.Game.Core.Service.Input
{
    /// <summary>
    /// 输入选择服务
    /// </summary>
    public class InputSelectionService : ServiceBase
    {
        public InputSelectionService(GameContext gameContext) : base(gameContext)
        {
        }
        
        public BetterList<PVector2> GetSelection()
        {
            return this._inputSelectionModel.Selection;
        }

        /// <summary>
        /// Returns the entry at index size - 1, or null when the list is null or empty.
        /// </summary>
        public PVector2 GetLastSelected()
        {
            PVector2 lastSelected = null;

            var selection = this._inputSelectionModel.Selection;

            if (selection != null && selection.size != 0)
                lastSelected = selection[selection.size - 1];

            return lastSelected;
        }

        /// <summary>
        /// A null list counts as zero selected.
        /// </summary>
        public int GetSelectedCount()
        {
            var selection = this._inputSelectionModel.Selection;

            return selection == null ? 0 : selection.size;
        }

        public bool IsSelected(PVector2 coord)
        {
            if (coord == null)
                return false;

            var selection = this._inputSelectionModel.Selection;
            return selection.Contains(coord);
        }

        public void AddSelection(PVector2 coord)
        {
            if (coord == null)
                return;

            var selection = this._inputSelectionModel.Selection;
            selection.Add(coord);
        }

        public void RemoveSelection(PVector2 coord)
        {
            if (coord == null)
                return;

            var selection = this._inputSelectionModel.Selection;
            selection.Remove(coord);
        }
        
        /// <summary>
        /// Empties the list by popping entries until its size reaches zero, and sends each popped
        /// coordinate through the single-coordinate removal as well.
        /// </summary>
        public void RemoveSelection()
        {
            var selection = this._inputSelectionModel.Selection;

            while (selection.size > 0)
            {
                var coord = selection.Pop();
                this.RemoveSelection(coord);
            }
        }
    }
}
