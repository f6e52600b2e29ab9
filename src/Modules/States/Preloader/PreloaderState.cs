/*
 * Shows the preloader window, plays a timed logo sequence and then hands control to the menu
 * state. Setup caches the window, both logo panels and a DOTween sequence; Activation hides both
 * logos and fills the sequence with timed callbacks; Deactivation hides both logos again.
 * Timeline: at 0 s the first logo appears, at 1.5 s it is swapped for the second, and at 3 s the
 * menu state is activated after a further 0.1 s.
 */
#region Using Directives

using DG.Tweening;
using Modules.App.Services.State.Types;
using Modules.States.Base;
using Modules.UI.Controls.Preloader;
using Modules.UI.Windows.Preloader;
using UnityEngine;

#endregion

namespace Modules.States.Preloader
{
    public class PreloaderState : StateBase
    {

#region Fields

        //==================================================
        private PreloaderWindow _preloaderWindow;
        /// <summary>
        /// _dwLogo holds the IxleviaLogo panel and _rgLogo the WelvinorLogo panel; SetLogosVisible
        /// takes them in that order.
        /// </summary>
        private PanelLogo _dwLogo;
        private PanelLogo _rgLogo;
        private Sequence _logoSequence;
        //==================================================

#endregion

#region Constants

        //==================================================
        private const float ShowLogoDuration = 1.5f;
        //==================================================

#endregion

#region Properties

        //==================================================
        public override AppStateType StateType
        {
            get
            {
                return AppStateType.Preloader;
            }
        }
        //==================================================

#endregion

#region Methods

        //==================================================
        protected override void Setup()
        {
            _preloaderWindow = _uiManager.PreloaderWindow;
            _dwLogo = _preloaderWindow.IxleviaLogo;
            _rgLogo = _preloaderWindow.WelvinorLogo;
            _logoSequence = DOTween.Sequence();
        }

        protected override void Clear()
        {
            _dwLogo = null;
            _rgLogo = null;
            _preloaderWindow = null;
            _logoSequence = null;
        }

        protected override void Activation(AppStateType fromState)
        {
            _uiManager.Show(_preloaderWindow);

            // Both logos start hidden so nothing shows before the 0 s callback.
            SetLogosVisible(false, false);
            TweenLogos();
        }

        protected override void Deactivation(AppStateType toState)
        {
            SetLogosVisible(false, false);
        }

        private void TweenLogos()
        {
            float ixleviaStart = 0f;
            float ixleviaEnd = ShowLogoDuration;
            float welvinorEnd = 3f;

            // InsertCallback places each callback at an absolute time on one timeline rather than
            // after the previous callback, so 0, 1.5 and 3 are positions, not gaps.
            _logoSequence.InsertCallback(ixleviaStart, () =>
            {
                SetLogosVisible(true, false);
            }).InsertCallback(ixleviaEnd, () =>
            {
                SetLogosVisible(false, true);
            }).InsertCallback(welvinorEnd, () =>
            {
                StartCoroutine(_stateManager.ActivateWithDelay(_stateManager.MenuState, 0.1f));
            });
            _logoSequence.Play();
        }

        private void SetLogosVisible(bool dwLogoVisible, bool rgLogoVisible)
        {
            _dwLogo.SetVisible(dwLogoVisible);
            _rgLogo.SetVisible(rgLogoVisible);
        }
        //==================================================

#endregion

    }
}
