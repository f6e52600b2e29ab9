/*
 * Shows one shop pack with its amount, price, optional discount and icon, and reports a buy press
 * with the pack's purchase object. Setup stores the purchase before filling the view.
 * OnButtonBuyClick passes it to BuyClicked, which is a public delegate field, so assigning to it
 * replaces any earlier handler.
 */
using System;
using Modules.App.Domain.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelShopItem : MonoBehaviour
	{
		public Action<PurchaseBase>    BuyClicked;

		[SerializeField]
		private Text    _textAmountCoins;

		[SerializeField]
		private Text    _textPrice;
		   
		[SerializeField]
		private Text    _textDiscount;

		[SerializeField]
		private Image   _imagePackIcon;
		
		[SerializeField]
		private Image   _discountImg;

		[SerializeField]
		private Button  _btnBuy;

		// Private members.
		private PurchaseBase    _currentPurchase;
		
		public void Setup(
			string textPackAmount,
			string textPackPrice,
			string textPackDiscount,
			Sprite imagePackPicture,
			bool isDiscountVisible,
			PurchaseBase purchase
			)
		{
			_currentPurchase = purchase;

			SetAmountCoins(textPackAmount);
			
			SetDiscount(textPackDiscount);
			SetPrice(textPackPrice);

			SetDiscountVisible(isDiscountVisible);

			SetPackIcon(imagePackPicture);
		}

		// Private members
		private void SetAmountCoins(string amount)
		{
			_textAmountCoins.text = amount;
		}

		private void SetPrice(string price)
		{
			_textPrice.text = price;
		}
		
		private void SetDiscount(string discount)
		{
			_textDiscount.text = discount;
		}

		private void SetDiscountVisible(bool isVisible)
		{
			// Hides the discount text object but disables only the discount image component,
			// leaving its GameObject active.
			_textDiscount.gameObject.SetActive(isVisible);
			_discountImg.enabled = isVisible;
		}

		public void SetPackIcon(Sprite picture)
		{
			_imagePackIcon.sprite = picture;
		}

		private void OnBuyClicked()
		{
			// Nothing happens when no handler is set, and before Setup the purchase passed is
			// null.
			if (BuyClicked != null)
			{
				BuyClicked(_currentPurchase);
			}
		}

		public void OnButtonBuyClick()
		{
			OnBuyClicked();
		}

		public void BtnTouchable(bool isInteractable)
		{
			_btnBuy.interactable = isInteractable;
		}
	}
}
