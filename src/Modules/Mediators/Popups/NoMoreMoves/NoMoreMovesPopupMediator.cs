/*
 * Plays the open and close sounds for the no-more-moves popup and sets its localized description
 * on each show. Activation subscribes the two handlers that Deactivation removes, so Deactivation
 * must come after Activation.
 */
using Modules.UI.Popups.NoMoreMoves;
using Modules.Mediators.Base;
using Const = Modules.App.Models.Types.Const;

namespace Modules.Mediators.Popups.NoMoreMoves
{
    public class NoMoreMovesPopupMediator : PopupViewMediator
    {
        private PopupNoMoreMoves _popupNoMoreMoves;

        protected override void Activation()
        {
            _popupNoMoreMoves = _uiManager.NoMoreMovesPopup;
            _popupNoMoreMoves.Showing += NoMoreMovesPopup_Showing;
            _popupNoMoreMoves.Hiding += NoMoreMovesPopup_Hiding;
        }

        /// <summary>
        /// Dereferences the popup field before clearing it, so it throws if Activation never ran.
        /// </summary>
        protected override void Deactivation()
        {
            _popupNoMoreMoves.Showing -= NoMoreMovesPopup_Showing;
            _popupNoMoreMoves.Hiding -= NoMoreMovesPopup_Hiding;
            _popupNoMoreMoves = null;
        }

        private void NoMoreMovesPopup_Showing()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowOpen);
            #endregion

            #region Text
            _popupNoMoreMoves.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.NoMoreMovesPopupDescription));
            #endregion
        }

        private void NoMoreMovesPopup_Hiding()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowClose);
            #endregion
        }
    }
}
