/*
 * Shows a level-complete message in one of two panel layouts, one for portrait screens and one for
 * landscape screens. Setup writes the same three strings into both panels, so switching
 * orientation needs no second setup. UpdateOrientation then decides which panel is visible. A
 * close press raises CloseClicked only when it has subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Modules.UI.Base;
using m3core.v3.cmp;
using App = Modules.App.Domain;
using Modules.UI.Controls.Common.Popups;
using Modules.App.Services.Display.Types;

namespace Modules.UI.Popups.LevelCelebration
{
    public class PopupLevelCelebration : UIPopupView
    {
        [SerializeField]
        private PanelCelebrationItem _panelCeleprationPortrait;

        [SerializeField]
        private PanelCelebrationItem _panelCeleprationLandscape;

        public event Action CloseClicked;

        public void Setup(string textLevelTitle,string textLevelNumber,string textLevelCompleted)
        {
            _panelCeleprationPortrait.Setup(textLevelTitle,textLevelNumber,textLevelCompleted);
            _panelCeleprationLandscape.Setup(textLevelTitle,textLevelNumber,textLevelCompleted);
        }

        public void UpdateOrientation(ScreenOrientationType type)
        {
            // Landscape4x3 is folded into Landscape so it uses the landscape panel: Landscape4x3
            // shows the landscape panel and hides the portrait one. Any value other than Portrait
            // or Landscape after folding hides both panels.
            ScreenOrientationType orientationType=(type==ScreenOrientationType.Landscape4x3)? ScreenOrientationType.Landscape:type;
            SetPanelPortraitVisible(orientationType==ScreenOrientationType.Portrait);
            SetPanelLandscapeVisible(orientationType==ScreenOrientationType.Landscape);
        }


        public void OnButtonCloseClick() { OnCloseClicked(); }
        
        private void SetPanelPortraitVisible(bool isVisible) { _panelCeleprationPortrait.SetPanelVisible(isVisible); }
        
        private void SetPanelLandscapeVisible(bool isVisible) {  _panelCeleprationLandscape.SetPanelVisible(isVisible); }

        private void OnCloseClicked() { if (CloseClicked != null) CloseClicked(); }
    }
}
