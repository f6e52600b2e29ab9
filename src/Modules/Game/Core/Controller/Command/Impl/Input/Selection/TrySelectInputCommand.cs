/*
 * Adds a tapped board coordinate to the player's input selection. It builds a candidate array
 * holding the previous selection plus the new coordinate and asks the core provider whether that
 * array is valid input. On ERROR it may drop the earlier selection and its highlight. The new
 * coordinate is then always appended, the validation flag is stored, the cell is highlighted, and
 * the validation signal is dispatched before the selection-changed signal.
 */
using Common.Tools.Collections.List;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Input;

namespace Modules.Game.Core.Controller.Command.Impl.Input.Selection
{
    public class TrySelectInputCommand : CommandBase
    {
        public TrySelectInputCommand(Context.GameContext gameContext) : base(gameContext) { }

        public void Execute(PVector2 inputCoord)
        {
            BetterList<PVector2> prevInputSelection = _inputSelectionService.GetSelection();

            // The candidate is one longer than the stored selection: with 2 cells selected it
            // holds 3, and the new coordinate is last.
            int inputSelectionCount = prevInputSelection.size + 1;
            PVector2[] inputSelection = new PVector2[inputSelectionCount];

            for (int i = 0, iLen = prevInputSelection.size; i < iLen; i++)
                inputSelection[i] = prevInputSelection[i];

            inputSelection[inputSelectionCount - 1] = inputCoord;

            bool isValid = false;

            CoreInputType coreInputType = _coreProviderService.GetCoreInputType();

            TypeInputResult inputResult = _coreProviderService.IsValidInput(inputSelection);

            bool highlightSelection = _highlightModel.HighlightSelection;

            // Results other than CORRECT and ERROR leave isValid false and keep the previous
            // selection.
            switch (inputResult)
            {
                case TypeInputResult.CORRECT:
                    isValid = true;
                    break;
                case TypeInputResult.ERROR:
                    // The int overload receives the candidate length and decides whether the
                    // previous selection is removed. The highlight removal covers the whole
                    // candidate, including the new cell, which is highlighted again further down.
                    bool successRemove = _coreProviderService.IsValidInput(inputSelection.Length);
                    if (successRemove)
                    {
                        _inputSelectionService.RemoveSelection();
                        if (highlightSelection)
                            _highlightService.RemoveHighlight(inputSelection);
                    }
                    break;
            }

            // Appended whatever the result, so after a removal the new coordinate is what remains
            // added.
            _inputSelectionService.AddSelection(inputCoord);

            _inputSelectionModel.IsValidated = isValid;

            if (highlightSelection)
                _highlightService.AddHighlight(inputCoord);

            _inputSelectionValidationSuccessSignal.Dispatch(coreInputType, isValid);
            _inputSelectionChangedSignal.Dispatch();
        }
    }
}
