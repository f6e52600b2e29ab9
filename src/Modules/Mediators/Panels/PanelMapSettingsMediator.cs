/*
 * Connects the map's settings panel to the sound manager. Activation caches the panel from
 * _uiManager and subscribes to its five click events; Deactivation removes the same five handlers
 * before dropping the reference. The music and sound buttons toggle the stored mute flags and then
 * swap the matching panel icon. Opening the settings only re-reads both flags to resync the icons.
 * IsVisiblePanelContent reads through the cached panel, so it works only between Activation and
 * Deactivation.
 */
using Common.Tools;
using Modules.App.Context;
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI;

namespace Modules.Mediators.Panels
{
    public class PanelMapSettingsMediator : PanelViewMediator
    {
        private PanelSettings _panelSettings;

        public PanelMapSettingsMediator()
        {
        }

        protected override void Activation()
        {
            _panelSettings = _uiManager.MapPanelSettings;
            _panelSettings.SettingsClicked += PanelSettings_SettingsClicked;
            _panelSettings.MusicClicked += PanelSettings_MusicClicked;
            _panelSettings.SoundClicked += PanelSettings_SoundClicked;
            _panelSettings.CreditsClicked += PanelSettings_CreditsClicked;
            _panelSettings.FacebookClicked += PanelSettings_FacebookClicked;
        }

        protected override void Deactivation()
        {
            _panelSettings.SettingsClicked -= PanelSettings_SettingsClicked;
            _panelSettings.MusicClicked -= PanelSettings_MusicClicked; _panelSettings.SoundClicked -= PanelSettings_SoundClicked;
            _panelSettings.CreditsClicked -= PanelSettings_CreditsClicked;
            _panelSettings.FacebookClicked -= PanelSettings_FacebookClicked;
            // Clearing the field after unsubscribing means a later IsVisiblePanelContent call
            // throws a null reference instead of reading a panel this mediator no longer listens
            // to.
            _panelSettings = null;
        }

        public bool IsVisiblePanelContent()
        {
            return _panelSettings.IsVisiblePanelContent();
        }

        private void PanelSettings_MusicClicked()
        {
            PlaySfx();

            // The toggle reads the current flag and stores its negation. For example, muted true
            // becomes false, and that new false then picks the active sprite in
            // SetMusicImageState.
            var isMusicMuted = !_soundManager.GetMusicMute();
            _soundManager.SetMusicMute(isMusicMuted);
            SetMusicImageState(isMusicMuted);
        }

        private void PanelSettings_SoundClicked()
        {
            PlaySfx();

            // This is the same negate-and-store toggle as music, applied to the sfx flag. The
            // click sound is played before the flag flips.
            var isSfxMuted = !_soundManager.GetSfxMute();
            _soundManager.SetSfxMute(isSfxMuted);
            SetSoundImageState(isSfxMuted);
        }

        private void PanelSettings_CreditsClicked()
        {
            PlaySfx();
            _uiManager.Show(_uiManager.CreditsPopup);
        }

        private void PanelSettings_SettingsClicked()
        {
            // Opening the panel changes no setting. It only refreshes both icons from the flags
            // the sound manager currently holds, so they match on every open.
            SetMusicImageState(_soundManager.GetMusicMute());
            SetSoundImageState(_soundManager.GetSfxMute());
        }

        private void PanelSettings_FacebookClicked()
        {
            PlaySfx();
        }


        /// <summary>
        /// Callers pass the mute flag here. True selects the "unactive" sprite
        /// and false the "active" one, so the icon must stay consistent with what SetMusicMute
        /// stores.
        /// </summary>
        private void SetMusicImageState(bool isMuted)
        {
            if (isMuted)
                _panelSettings.SetImageMusic(_spriteProvider.SettingsMusicUnactive);
            else
                _panelSettings.SetImageMusic(_spriteProvider.SettingsMusicActive);
        }

        private void SetSoundImageState(bool isMuted)
        {
            if (isMuted)
                _panelSettings.SetImageSound(_spriteProvider.SettingsSoundUnactive);
            else
                _panelSettings.SetImageSound(_spriteProvider.SettingsSoundActive);
        }

        private void PlaySfx()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
        }
    }
}
