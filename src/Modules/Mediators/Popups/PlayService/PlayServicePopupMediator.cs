
/*
 * Drives the play-service popup. On show, it localizes the title, achievements and leaderboard
 * labels, and picks a sign-in or sign-out label from the login state of the SocialGameService
 * taken from _appContext. Leaderboard and achievements clicks are forwarded to that service. The
 * sign button signs out only when logged in, and it closes the popup in both cases. Update invokes
 * the close-button path whenever the service reports no login. Activation and Deactivation add and
 * remove the same six handlers.
 */
using Modules.Mediators.Base;
using Const = Modules.App.Models.Types.Const;

using Modules.UI.Popups.PlayService;
using Modules.App.Services;

namespace Modules.Mediators.Popups.PlayService
{
    public class PlayServicePopupMediator : PopupViewMediator
    {
        private PopupPlayService _popupPlayService;
        private SocialGameService _socialGameService;

        protected override void Activation()
        {
            _socialGameService = _appContext.SocialGameService;
            _popupPlayService = _uiManager.PlayServicePopup;
            _popupPlayService.Showing += PlayServicePopup_Showing;
            _popupPlayService.Hiding += PlayServicePopup_Hiding;
            _popupPlayService.CloseClicked += PlayServicePopup_CloseClicked;
            _popupPlayService.LeaderboardClicked += PlayServicePopup_LeaderboardClicked;
            _popupPlayService.AchievementsClicked += PlayServicePopup_AchievementsClicked;
            _popupPlayService.SignInClicked += PlayServicePopup_SignInClicked;
        }

        protected override void Deactivation()
        {
   
            _popupPlayService.Showing -= PlayServicePopup_Showing;
            _popupPlayService.Hiding -= PlayServicePopup_Hiding;
            _popupPlayService.CloseClicked -= PlayServicePopup_CloseClicked;
            _popupPlayService.LeaderboardClicked -= PlayServicePopup_LeaderboardClicked;
            _popupPlayService.AchievementsClicked -= PlayServicePopup_AchievementsClicked;
            _popupPlayService.SignInClicked -= PlayServicePopup_SignInClicked;

            _popupPlayService = null;
            _socialGameService = null;
        }

        private void PlayServicePopup_Showing()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowOpen);
            #endregion

            #region Text

            _popupPlayService.SetTitleText(_localizationManager.GetLocalizateText(Const.AppLocalisation.PlayServicePopupTitle));
            _popupPlayService.SetAchievementsText(_localizationManager.GetLocalizateText(Const.AppLocalisation.PlayServicePopupAchievements));
            _popupPlayService.SetLeaderboardText(_localizationManager.GetLocalizateText(Const.AppLocalisation.PlayServicePopupLeaderboard));

            _popupPlayService.SetSignText(GetSingTextForPLayService());

            #endregion
        }

        /// <summary>
        /// If the host runs it every frame, as Unity does for a MonoBehaviour's Update, it calls
        /// the popup's close-button handler whenever IsLogin is false.
        /// </summary>
        void Update() {
            if ( !_socialGameService.IsLogin ) {
                _popupPlayService.OnButtonCloseClick();
            }
        }

        /// <summary>
        /// Chosen once per show: logged in gives the sign-out text, and anything else gives the
        /// sign-in text.
        /// </summary>
        private string GetSingTextForPLayService()
        {
            if (_socialGameService.IsLogin)
            {
                return _localizationManager.GetLocalizateText(Const.AppLocalisation.PlayServicePopupSignOut);
            }

            return _localizationManager.GetLocalizateText(Const.AppLocalisation.PlayServicePopupSignIn);
        }

        private void PlayServicePopup_Hiding()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowClose);
            #endregion
        }

        private void OutOfMovesPopup_BuyMovesClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion
        }

        private void PlayServicePopup_CloseClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.CrossButtonClickSfx);
            #endregion
            
            _uiManager.Hide(_uiManager.PlayServicePopup);
        }

        private void PlayServicePopup_LeaderboardClicked()
        {
            PlaySfxClick();
            _socialGameService.ShowLeaderboard();
        }

        private void PlayServicePopup_AchievementsClicked()
        {
            PlaySfxClick();
            _socialGameService.ShowAchievments();
        }

        /// <summary>
        /// When not logged in, the button only closes the popup and starts no sign-in. When logged
        /// in, it calls SingOut first and then closes the popup.
        /// </summary>
        private void PlayServicePopup_SignInClicked()
        {
            PlaySfxClick();

            if (!_socialGameService.IsLogin)
            {
                _uiManager.Hide(_uiManager.PlayServicePopup);
                return;
            }

            _socialGameService.SingOut();
            _uiManager.Hide(_uiManager.PlayServicePopup);
        }

        /// <summary>
        /// Click sound shared by the three action buttons; the close button uses the cross sound
        /// instead.
        /// </summary>
        private void PlaySfxClick()
        {
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
        }
    }
}
