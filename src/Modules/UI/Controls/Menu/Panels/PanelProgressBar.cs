/*
 * Drives a loading bar. Setup sets the title to the localized loading text, and callers then push
 * progress separately as a percent label and a fill amount. This class does not keep the two in
 * sync.
 */
using Modules.App.Models.Types.Const;
using Modules.App.Services.Localization;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Menu.Panels
{
    public class PanelProgressBar : UIOrientationControlView
    {
        #region Fields

        [SerializeField]
        private Text _textLoadingTitle;
        [SerializeField]
        private Text _textLoadingPercent;
        [SerializeField]
        private Image _imageProgressLine;
        [SerializeField]
        private RectTransform _rectEndLine;

        #endregion

        #region Public methods

        public void Setup(LocalizationManager localizationManager)
        {
            var loadingText = localizationManager.GetLocalizateText(AppLocalisation.Loading);
            SetLoadingTitle(loadingText);
        }

        public void SetLoadingPercent(int percent)
        {
            // Appends a percent sign without clamping, so 45 shows 45% and 130 shows 130%.
            _textLoadingPercent.text = percent + "%";
        }

        public void SetLoadingTitle(string title)
        {
            _textLoadingTitle.text = title;
        }

        public void SetFillAmountProgressBar(float fillAmount)
        {
            // Unity clamps Image.fillAmount to the range 0 to 1, so pass a fraction, such as 0.45
            // for 45 percent.
            _imageProgressLine.fillAmount = fillAmount;
        }

        #endregion
    }
}
