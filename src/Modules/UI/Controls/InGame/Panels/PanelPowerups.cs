/*
 * Groups five powerup slots and forwards calls to them. Setup sets each slot's visibility, and
 * ResourcesUpdated copies each amount from the player. The activation marker is set per power type
 * or cleared on all slots. The hand hint is shown only on the slot matching a given power type.
 */
using Modules.App.Domain;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.Powerup;
using m3core.v3.type;
using UnityEngine;

namespace Modules.UI.Controls.InGame.Panels
{
	public class PanelPowerups : UIOrientationControlView
	{
		[SerializeField]
		private PanelPowerupElement _panelPowerupNet;
		[SerializeField]
		private PanelPowerupElement _panelPowerupCase;
		[SerializeField]
		private PanelPowerupElement _panelPowerupDreamTrumpet;
		[SerializeField]
		private PanelPowerupElement _panelPowerupFrobscottle;
		[SerializeField]
		private PanelPowerupElement _panelPowerupSnozzcumber;

		public void ResourcesUpdated(Player currentPlayer)
		{
			// Each slot gets its own player count; a slot hides its amount when that count is zero
			// or less.
			this._panelPowerupNet.ResourcesUpdate(currentPlayer.AmountPowerupNet);
			this._panelPowerupCase.ResourcesUpdate(currentPlayer.AmountPowerupCase);
			this._panelPowerupDreamTrumpet.ResourcesUpdate(currentPlayer.AmountPowerupDreamTrumpet);
			this._panelPowerupFrobscottle.ResourcesUpdate(currentPlayer.AmountPowerupFrobscottle);
			this._panelPowerupSnozzcumber.ResourcesUpdate(currentPlayer.AmountPowerupSnozzcumber);
		}

		public void Setup(bool isNetVisible, bool isCaseVisible, bool isTrumpetVisible, bool isFrobscottleVisible, bool isSnozzcumberVisible)
		{
			this._panelPowerupNet.SetVisible(isNetVisible);
			this._panelPowerupCase.SetVisible(isCaseVisible);
			this._panelPowerupDreamTrumpet.SetVisible(isTrumpetVisible);
			this._panelPowerupFrobscottle.SetVisible(isFrobscottleVisible);
			this._panelPowerupSnozzcumber.SetVisible(isSnozzcumberVisible);
		}

        public void SetPowerupsHintActivation(TypePower typePower, bool isActivated)
		{
		    // A power type outside these five cases leaves every slot's marker unchanged.
		    switch (typePower)
		    {
		        case TypePower.POWER_UP_NET:
		            this._panelPowerupNet.SetPowerupActivation(isActivated);
		            break;
		        case TypePower.POWER_UP_CASE:
		            this._panelPowerupCase.SetPowerupActivation(isActivated);
		            break;
		        case TypePower.POWER_UP_TRUMPET:
		            this._panelPowerupDreamTrumpet.SetPowerupActivation(isActivated);
		            break;
		        case TypePower.POWER_UP_SNOZZCUMBER:
		            this._panelPowerupSnozzcumber.SetPowerupActivation(isActivated);
		            break;
		        case TypePower.POWER_UP_FROBSCOTTLE:
		            this._panelPowerupFrobscottle.SetPowerupActivation(isActivated);
		            break;
		    }
		}

		/// <summary>
		/// Clears the markers on all five slots regardless of which were set.
		/// </summary>
		public void SetPowerupsHintDeactivation()
		{
			this._panelPowerupNet.SetPowerupActivation(false);
			this._panelPowerupCase.SetPowerupActivation(false);
			this._panelPowerupDreamTrumpet.SetPowerupActivation(false);
			this._panelPowerupSnozzcumber.SetPowerupActivation(false);
			this._panelPowerupFrobscottle.SetPowerupActivation(false);
		}

        /// <summary>
        /// Each slot compares against the same type, so at most one hand shows. A type that matches
        /// none hides all five hands.
        /// </summary>
        public void SetPowerupHandHintVisible(TypePower typePower)
        {
            this._panelPowerupNet.SetSophieHandVisible(typePower == TypePower.POWER_UP_NET);
            this._panelPowerupCase.SetSophieHandVisible(typePower == TypePower.POWER_UP_CASE);
            this._panelPowerupDreamTrumpet.SetSophieHandVisible(typePower == TypePower.POWER_UP_TRUMPET);
            this._panelPowerupSnozzcumber.SetSophieHandVisible(typePower == TypePower.POWER_UP_SNOZZCUMBER);
            this._panelPowerupFrobscottle.SetSophieHandVisible(typePower == TypePower.POWER_UP_FROBSCOTTLE);
		}
	}
}
