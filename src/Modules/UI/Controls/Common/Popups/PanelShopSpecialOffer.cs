using System;
using Modules.App.Domain.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	/// <summary>
	/// The shop's special-offer row; the buy button reports the purchase given to Setup.
	/// </summary>
	public class PanelShopSpecialOffer : MonoBehaviour
	{
		public Action<PurchaseBase> BuyClicked;

		[SerializeField]
		private Text _textTitle;

		[SerializeField]
		private Text _textPrice;

		private PurchaseBase _currentPurchase;

		public void Setup(string title, string price, PurchaseBase purchase)
		{
			_currentPurchase = purchase;

			_textTitle.text = title;
			_textPrice.text = price;
		}

		public void OnButtonBuyClick()
		{
			if (BuyClicked != null)
			{
				BuyClicked(_currentPurchase);
			}
		}
	}
}
