/*
 * Mediator for the synchronization popup. While active, it subscribes to the popup's show and hide
 * events. On show, its handlers play the window sound, set the localized description and start the
 * arrows animation; on hide, they play the close sound and stop that animation. The popup has no
 * buttons to handle.
 */
using Modules.Mediators.Base;
using Modules.App.Models.Types.Const;
using UnityEngine;
using Modules.UI.Popups.Synchronization;


namespace Modules.Mediators.Popups.Synchronization
{
    public class SynchronizationPopupMediator : PopupViewMediator
    {
        PopupSynchronization _popupSynchronization;

        public SynchronizationPopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupSynchronization = _uiManager.SynchronizationPopup;

            _popupSynchronization.Showing        += ShopPopup_Showing;
            _popupSynchronization.Hiding         += ShopPopup_Hiding;
        }

        protected override void Deactivation()
        {
            _popupSynchronization.Showing        -= ShopPopup_Showing;
            _popupSynchronization.Hiding         -= ShopPopup_Hiding;
            // The reference is dropped after the two unsubscriptions that still use it.
            _popupSynchronization                = null;
        }

        private void ShopPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            _popupSynchronization.SetDescriptionText(_localizationManager.GetLocalizateText(AppLocalisation.SyncPopupDescription));
            _popupSynchronization.StartArrowsAnimation();            
        }

        private void ShopPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
            // Stopping here pairs with the start in the showing handler, so each show/hide cycle
            // leaves the animation off.
            _popupSynchronization.StopArrowsAnimation();
        }
    }
}
