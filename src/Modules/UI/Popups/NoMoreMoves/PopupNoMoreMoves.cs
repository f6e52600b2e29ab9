/*
 * Holds a popup view whose only settable content is its description text, written straight to the
 * serialized Text field.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.NoMoreMoves
{
    public class PopupNoMoreMoves : UIPopupView
    {
        #region Inspector

        [SerializeField] private Text _textDescription;

        #endregion
        
        #region View

        public void SetDescription(string description)
        {
            _textDescription.text = description;
        }

        #endregion
    }
}
