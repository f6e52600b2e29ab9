/*
 * Lists purchasable packs in five item panels and one special-offer panel, and funnels a buy click
 * from any of them into a single BuyClicked event that carries the chosen purchase. Setup
 * subscribes the shared handler to all six panels and Clear removes it, so the two are called in
 * pairs. Close clicks are raised separately as CloseClicked. The pack panels are exposed for
 * callers to fill, while the offer panel is filled only through SetupPanelOffer.
 */
using System;
using Modules.App.Domain.Base;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.Shop
{
	public class PopupShop : UIPopupView 
	{
		#region events

		public event Action CloseClicked;
		public event Action<PurchaseBase> BuyClicked;

		#endregion

		#region fields

		[SerializeField] private Text _textTitle;
		[SerializeField] private PanelShopItem _panelItemPack1;
		[SerializeField] private PanelShopItem _panelItemPack2;
		[SerializeField] private PanelShopItem _panelItemPack3;
		[SerializeField] private PanelShopItem _panelItemPack4;
		[SerializeField] private PanelShopItem _panelItemPack5;
		[SerializeField] private PanelShopSpecialOffer _panelSpecialOffer;

		#endregion

		#region properties

		/// <summary>
		/// Pack panels are handed out so callers can configure them directly. The special-offer
		/// panel has no such property.
		/// </summary>
		public PanelShopItem PanelItemPack1 { get { return _panelItemPack1; } }
		public PanelShopItem PanelItemPack2 { get { return _panelItemPack2; } }
		public PanelShopItem PanelItemPack3 { get { return _panelItemPack3; } }
		public PanelShopItem PanelItemPack4 { get { return _panelItemPack4; } }
		public PanelShopItem PanelItemPack5 { get { return _panelItemPack5; } }

		#endregion

		#region nonpublic methods

		private void PanelShop_BuyClicked(PurchaseBase purchase)
		{
			OnBuyClicked(purchase);
		}

		private void OnCloseClicked()
		{
			if (CloseClicked != null) CloseClicked();
		}

		private void OnBuyClicked(PurchaseBase purchase)
		{
			if (BuyClicked != null) BuyClicked(purchase);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Calling Setup again without Clear adds a second subscription per panel, so one click
		/// would raise BuyClicked twice.
		/// </summary>
		public void Setup()
		{
			_panelItemPack1.BuyClicked += PanelShop_BuyClicked;
			_panelItemPack2.BuyClicked += PanelShop_BuyClicked;
			_panelItemPack3.BuyClicked += PanelShop_BuyClicked;
			_panelItemPack4.BuyClicked += PanelShop_BuyClicked;
			_panelItemPack5.BuyClicked += PanelShop_BuyClicked;
			_panelSpecialOffer.BuyClicked += PanelShop_BuyClicked;
		}

		/// <summary>
		/// Removes exactly what Setup added. Removing a handler that was never added has no effect.
		/// </summary>
		public void Clear()
		{
			_panelItemPack1.BuyClicked -= PanelShop_BuyClicked;
			_panelItemPack2.BuyClicked -= PanelShop_BuyClicked;
			_panelItemPack3.BuyClicked -= PanelShop_BuyClicked;
			_panelItemPack4.BuyClicked -= PanelShop_BuyClicked;
			_panelItemPack5.BuyClicked -= PanelShop_BuyClicked;
			_panelSpecialOffer.BuyClicked -= PanelShop_BuyClicked;
		}

		public void SetupPanelOffer(string title, string price, PurchaseBase purchase)
		{
			_panelSpecialOffer.Setup(title, price, purchase);
		}

		public void OnButtonCloseClicked()
		{
			OnCloseClicked();
		}

		public void SetTitle(string title)
		{
			_textTitle.text = title;
		}
		#endregion
	}
}
