/*
 * Drives one powerup slot. It shows the owned amount and hides the amount text and its panel when
 * the amount is not positive. It also toggles an activation marker and a hand hint object
 * independently of the amount.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Panels.Powerup
{
	public class PanelPowerupElement : UIViewBase
	{
		[SerializeField]
		private Text _textAmountPowerup;
		[SerializeField]
		private GameObject _panelButton;
		[SerializeField]
		private GameObject _panelAmount;
		[SerializeField]
		private GameObject _objectActivatePowerup;
		[SerializeField]
		private GameObject _objectSophieHand;

		private void SetAmountPowerup(int amount)
		{
			this._textAmountPowerup.text = amount.ToString();
		}

		private void SetElementsVisible(bool isTextVisible)
		{
			this._textAmountPowerup.gameObject.SetActive(isTextVisible);
			this._panelAmount.SetActive(isTextVisible);
		}

		public void ResourcesUpdate(int amount)
		{
			SetAmountPowerup(amount);
			// The amount is shown only when greater than zero. Zero or a negative count hides both
			// the text and its panel.
			SetElementsVisible(amount > 0);
		}

		public void SetPowerupActivation(bool isActivated)
		{
			this._objectActivatePowerup.SetActive(isActivated);
		}

		public void SetSophieHandVisible(bool isVisible)
		{
			this._objectSophieHand.SetActive(isVisible);
		}
	}
}
