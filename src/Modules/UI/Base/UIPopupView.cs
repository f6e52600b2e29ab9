/*
 * Lets a popup keep a link to a previous popup. It only stores the reference, returns null until
 * SetPrevPopup is called, and never shows or hides that popup.
 */
namespace Modules.UI.Base
{
    public class UIPopupView : UIScreenView
    {

		#region Methods

		//==================================================
        private UIPopupView _prevPopup;
        //==================================================

        public void SetPrevPopup(UIPopupView popup)
        {
            _prevPopup = popup;
        }

        public UIPopupView GetPrevPopup()
        {
            return _prevPopup;
        }

		//==================================================

		#endregion
    }
}
