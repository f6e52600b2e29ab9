/*
 * Watches the screen's width-to-height ratio every frame and sorts it into Portrait, Landscape4x3
 * or Landscape. Update detects a ratio change and stores the new ratio and category. A coroutine
 * then raises ScreenOrientationChanged at the end of that frame with the stored category.
 */
using System;
using System.Collections;
using Modules.App.Services.Display.Types;
using UnityEngine;

namespace Modules.App.Services.Display
{
    public class ScreenManager : MonoBehaviour
    {
        /// <summary>
        /// Ratio changes smaller than this count as no change, so near-identical sizes raise no
        /// event.
        /// </summary>
        private const float AspectEpsilon = 0.01f;

        public event Action<ScreenOrientationType> ScreenOrientationChanged;

        public ScreenOrientationType OrientationType
        {
            get { return this._orientationType; }
        }

        private void Update()
        {
            var newAspect = ((float) Screen.width / (float) Screen.height);
            // _oldAspect starts at 0, so the first frame with a normal screen size always counts
            // as a change.
            if (Math.Abs(newAspect - this._oldAspect) < AspectEpsilon)
            {
                return;
            }

            this._oldAspect = newAspect;
            this._orientationType = this.GetOrientationType();

            this.OnScreenOrientationChanged();
        }

        private void OnScreenOrientationChanged()
        {
            if (this.ScreenOrientationChanged == null)
            {
                return;
            }

            // Only the latest pending notification is kept. Listeners get the category stored when
            // the coroutine finishes, not when it started.
            if (this._waitOrientationChangedRoutine != null)
            {
                this.StopCoroutine(this._waitOrientationChangedRoutine);
            }

            this._waitOrientationChangedRoutine = this.StartCoroutine(this.WaitOrientationChanged());
        }

        private IEnumerator WaitOrientationChanged()
        {
            yield return new WaitForEndOfFrame();
            this.ScreenOrientationChanged(this._orientationType);
        }

        private ScreenOrientationType GetOrientationType()
        {
            // Reads _oldAspect, so Update must store the ratio first. Example: 1080x1920 gives
            // 0.5625, Portrait; 1024x768 gives 1.333, Landscape4x3; 1920x1080 gives 1.778,
            // Landscape.
            if (this._oldAspect < 0.99f)
            {
                return ScreenOrientationType.Portrait;
            }else if (this._oldAspect < 1.4333334f)
            {
                return ScreenOrientationType.Landscape4x3;
            }else
            {
                return ScreenOrientationType.Landscape;
            }
        }

        private ScreenOrientationType _orientationType;
        private float _oldAspect;
        private Coroutine _waitOrientationChangedRoutine;
    }
}
