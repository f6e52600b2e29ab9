/*
 * Listens only to the loading window's Showing event. Each showing sets the localized loading
 * text. Then, if the tips model returns a tip, it stores that tip as the last tip and shows the
 * tip's localized text and the sprite for its type.
 */
using Modules.App.Domain;
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI.Windows.LoadingInGame;

namespace Modules.Mediators.Windows.LoadingIngame
{
    /// <summary>
    /// Each time the level loading screen shows, it gets the loading text and a random tip that
    /// differs from the one shown last.
    /// </summary>
    public class LoadingInGameWindowMediator : WindowViewMediator
    {
        private LoadingInGameWindow _loadingInGameWindow;

        protected override void Activation()
        {
            _loadingInGameWindow = _uiManager.LoadingInGameWindow;
            _loadingInGameWindow.Showing += LoadingInGameWindow_Showing;
        }

        protected override void Deactivation()
        {
            _loadingInGameWindow.Showing -= LoadingInGameWindow_Showing;
            _loadingInGameWindow = null;
        }

        private void LoadingInGameWindow_Showing()
        {
            _loadingInGameWindow.SetLoadingText(_localizationManager.GetLocalizateText(AppLocalisation.Loading));

            Tip tip = _tipsModel.GetRandomTip(true);
            if (tip == null)
            {
                // With no tip, the loading text is still set, but the tip text and image keep
                // whatever they held before.
                return;
            }
            _tipsModel.LastTip = tip;

            _loadingInGameWindow.SetTipDescriptionText(_localizationManager.GetLocalizateText(tip.Text));
            _loadingInGameWindow.SetTipImage(_spriteProvider.GetTipSprite(tip.Type));
        }
    }
}
