/*
 * Fills in a level-target popup with a level number, a star count, an optional win decoration and
 * a character picture. Each setter writes straight to its serialized widget.
 */
using UnityEngine;
using UnityEngine.UI;
using Modules.UI.Controls.Common.Panels.Stars;

namespace Modules.UI.Popups.LevelTarget
{
    public class PopupLevelTargetNormal : PopupLevelTargetBase
    {
        [SerializeField] private RectTransform _panelWinDecor;
        [SerializeField] private Text _textLevelNumber;
        [SerializeField] private PanelStars _panelStars;
        [SerializeField] private Image _characterImage;

        public void SetLevelNumber(string levelNumber)
        {
            _textLevelNumber.text = levelNumber;
        }

        public void SetStarsCount(int count, bool isAnimate)
        {
            _panelStars.SetStars(count, isAnimate);
        }

        public void SetWinDecorVisible(bool isVisible)
        {
            // The win decoration may be left unassigned in the Inspector; this guard then turns
            // the call into a no-op instead of throwing.
            if (_panelWinDecor == null)
                return;
            _panelWinDecor.gameObject.SetActive(isVisible);
        }

        public void SetCharacterImage(Sprite sprite)
        {
            _characterImage.sprite = sprite;
        }

        public void SetCharacterVisible(bool isVisible)
        {
            _characterImage.gameObject.SetActive(isVisible);
        }
    }
}
