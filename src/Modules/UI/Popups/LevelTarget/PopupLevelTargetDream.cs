/*
 * Switches which panels of a level-target popup are active. One group holds the reward panels; the
 * other is a description group made of a collectable panel, description texts and a complete
 * panel. Each private setter takes one flag per panel, so a caller picks a state by passing true
 * for the panels it wants shown.
 */
using UnityEngine;

namespace Modules.UI.Popups.LevelTarget
{
    public class PopupLevelTargetDream : PopupLevelTargetBase
    {
        [SerializeField] private GameObject _panelCollectable;
        [SerializeField] private GameObject _panelComplete;

        [SerializeField] private GameObject _panelRewardsPregame;
        [SerializeField] private GameObject _panelRewardsFail;
        [SerializeField] private GameObject _panelRewardsComplete;

        /// <summary>
        /// Flags are applied independently, so several true values show several reward panels at
        /// once, and all false hides every one of them.
        /// </summary>
        private void SetContextRewardsVisible(bool isRewardsPregame, bool isRewardsFail, bool isRewardsComplete)
        {
            _panelRewardsPregame.SetActive(isRewardsPregame);
            _panelRewardsFail.SetActive(isRewardsFail);
            _panelRewardsComplete.SetActive(isRewardsComplete);
        }

        private void SetContextDescriptionVisible(bool isTargetPregame, bool isTargetFail, bool isTargetComplete)
        {
            SetPanelCollectableVisible(isTargetPregame);
            // The fail flag only reaches the description-text call; none of this class's own
            // panels is tied to it.
            SetPanelsDescriptionTextVisible(isTargetPregame, isTargetFail);
            SetPanelCompleteVisible(isTargetComplete);
        }

        private void SetPanelCollectableVisible(bool isVisible)
        {
            _panelCollectable.SetActive(isVisible);
        }

        private void SetPanelCompleteVisible(bool isVisible)
        {
            _panelComplete.SetActive(isVisible);
        }
    }
}
