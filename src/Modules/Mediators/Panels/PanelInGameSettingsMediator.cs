/*
 * Connects the in-game settings panel to the sound manager. Activation takes the panel from the UI
 * manager and subscribes to its four click events, and Deactivation removes the same handlers. The
 * music and sound buttons flip the matching mute state and swap the button sprite, while the
 * settings click only brings both sprites in line with the current state.
 */
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;

namespace Modules.Mediators.Panels
{
    public class PanelInGameSettingsMediator : PanelViewMediator
    {
        private PanelSettings _panelSettings;

        protected override void Activation()
        {
            _panelSettings = _uiManager.InGamePanelSettings;
            _panelSettings.SettingsClicked += PanelSettings_SettingsClicked;
            _panelSettings.MusicClicked += PanelSettings_MusicClicked;
            _panelSettings.SoundClicked += PanelSettings_SoundClicked;
            _panelSettings.FacebookClicked += PanelSettings_FacebookClicked;
        }

        protected override void Deactivation()
        {
            _panelSettings.SettingsClicked -= PanelSettings_SettingsClicked;
            _panelSettings.MusicClicked -= PanelSettings_MusicClicked;
            _panelSettings.SoundClicked -= PanelSettings_SoundClicked;
            _panelSettings.FacebookClicked -= PanelSettings_FacebookClicked;
            
            // Cleared after unsubscribing, so the next Activation picks the panel up again from
            // the UI manager.
            _panelSettings = null;
        }

        private void PanelSettings_MusicClicked()
        {
            PlayClickSfx();
            
            // Reads the current state and stores its opposite. For example, when music is playing,
            // isMuted becomes true, so the music is muted and the inactive sprite is shown.
            bool isMuted = !_soundManager.GetMusicMute();
            _soundManager.SetMusicMute(isMuted);
            
            SetMusicImageState(isMuted);
        }

        private void PanelSettings_SoundClicked()
        {
            PlayClickSfx();
            
            bool isMuted = !_soundManager.GetSfxMute();
            _soundManager.SetSfxMute(isMuted);
            
            SetSoundImageState(isMuted);
        }

        private void PanelSettings_SettingsClicked()
        {
            // No toggling happens here: both icons are refreshed from the stored mute flags, so
            // they match those flags without changing them.
            SetMusicImageState(_soundManager.GetMusicMute());
            SetSoundImageState(_soundManager.GetSfxMute());
        }

        private void PanelSettings_FacebookClicked()
        {
            PlayClickSfx();
        }

        private void SetMusicImageState(bool isMuted)
        {
            if (isMuted)
            {
                _panelSettings.SetImageMusic(_spriteProvider.SettingsMusicUnactive);
            }
            else
            {
                _panelSettings.SetImageMusic(_spriteProvider.SettingsMusicActive);
            }
        }

        private void SetSoundImageState(bool isMuted)
        {
            if (isMuted)
            {
                _panelSettings.SetImageSound(_spriteProvider.SettingsSoundUnactive);
            }
            else
            {
                _panelSettings.SetImageSound(_spriteProvider.SettingsSoundActive);
            }
        }

        private void PlayClickSfx()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
        }
    }
}
