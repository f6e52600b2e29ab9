/*
 * Plays a short pop-up animation for one text label and hides it afterwards. Show marks the item
 * busy, resets its position, scale and alpha, and then builds a DOTween sequence. When the
 * sequence completes it calls Hide, which kills the sequence and clears the busy flag that the
 * owning panel reads through IsShowing.
 */
using DG.Tweening;
using Modules.UI.Base;
using TMPro;
using UnityEngine;

namespace Modules.UI.Controls.Common.Panels.EmotionalText.Items
{
	public class ItemEmotionalText : UIViewBase
	{
		// Constants.
		private const float ShowInFadeDuration = 0.25f;
		private const float ShowInScaleDuration = 0.5f;
		private const float ShowOutFadeDuration = 0.7f;
		private const float ShowOutMoveDuration = 0.7f;

		// Exposed members.
		[SerializeField]
		private TextMeshProUGUI  _textMesh;

		// Private members.
		private bool                _isShowing;
		private RectTransform       _rectTransform;
		private Sequence            _sequence;

		// Public members.
		public bool IsShowing
		{
			get
			{
				return _isShowing;
			}
		}

		// UIViewBase methods.
		private void Awake()
		{
			_rectTransform = _textMesh.rectTransform;
		}

		public void SetText(string text)
		{
			_textMesh.SetText(text);
		}

		public override void Show()
		{
			_isShowing = true;

			base.Show();

			// Covers a call to Show before Awake has cached the transform.
			if (_rectTransform == null)
			{
				_rectTransform = _textMesh.rectTransform;
			}

			if (_sequence != null)
			{
				_sequence.Kill(true);
			}

			_sequence = DOTween.Sequence();

			_rectTransform.anchoredPosition = Vector2.zero;
			_rectTransform.localScale = Vector3.one * 0.5f;
			_textMesh.alpha = 0.0f;

			Tweener  scaleMoveTween  = _textMesh.DOFade(1, ShowInFadeDuration);
			Tweener  scaleInTween    = _rectTransform.DOScale(Vector3.one, ShowInScaleDuration).SetEase(Ease.OutQuad);
			Tweener  fadeOutTween    = _textMesh.DOFade(0, ShowOutFadeDuration);
			Tweener  moveOutTween    = _rectTransform.DOAnchorPosY(200.0f, ShowOutMoveDuration).SetEase(Ease.Linear);

			// The timeline fades in over 0.25 s and scales from 0.5 to 1 over 0.5 s, both starting
			// at 0. At 0.5 s it fades out and rises to y 200 over 0.7 s, so the whole sequence
			// lasts 1.2 s.
			_sequence.Insert(0.0f, scaleMoveTween);
			_sequence.Insert(0.0f, scaleInTween);
			_sequence.Insert(ShowInScaleDuration + 0.0f, fadeOutTween);
			_sequence.Insert(ShowInScaleDuration + 0.0f, moveOutTween);
			_sequence.OnComplete(delegate
			{
				Hide();
			});

			_sequence.Play();
		}

		public override void Hide()
		{
			base.Hide();
			
			if (_sequence != null)
			{
				_sequence.Kill(true);
			}
			_sequence = null;

			_isShowing = false;
		}
	}
}
