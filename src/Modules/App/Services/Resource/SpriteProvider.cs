/*
 * Unity component holding sprite references as public serialized fields assigned in the inspector.
 * Most are read directly by callers. Three lookup methods map an enum value to one of the fields
 * through a switch that starts from null, so an unmapped enum value, or a field left unassigned in
 * the inspector, yields null. Callers should check for null before using the result.
 */
using UnityEngine;
using Modules.App.Domain.Types;
using Modules.App.Services.State.Types;

namespace Modules.App.Services.Resource
{
	public class SpriteProvider : MonoBehaviour
	{
		// Level Count Outline
		public Sprite LevelCompletedSprite;
		public Sprite LevelSelectedSprite;
		public Sprite LevelLockedSprite;
		public Sprite LevelDifficultSprite;
		public Sprite LevelGiantSprite;

		//facebook
		public Sprite FacebookConnected;
		public Sprite FacebookDisconnected;
		public Sprite FacebookConnectingError;
		public Sprite FacebookConnectingIcon;
		public Sprite FacebookIcon;

		//Store
		public Sprite BoosterPurchaseNet;
		public Sprite BoosterPurchaseCase;
		public Sprite BoosterPurchaseDreamTrumpet;
		public Sprite BoosterPurchaseFrobscottle;
		public Sprite BoosterPurchaseSnozzcumber;

		public Sprite SpriteJarBlue;
		public Sprite SpriteJarGreen;
		public Sprite SpriteJarOrange;
		public Sprite SpriteJarPink;
		public Sprite SpriteJarPurple;
		public Sprite SpriteJarYellow;
		public Sprite SpriteJarTrogglehumper;
		public Sprite SpriteBoots;
		public Sprite SpriteFloor;
		
		public Sprite PurchaseSuccessful;
		public Sprite PurchaseUnsuccessful;

		//PowerUps
		public Sprite CoinsPack_1;
		public Sprite CoinsPack_2;
		public Sprite CoinsPack_3;
		public Sprite CoinsPack_4;
		public Sprite CoinsPack_5;
		public Sprite CoinsPack_SpecialOffer;

		//Messages
		public Sprite MessageLife;
		public Sprite MessagePhizzwizard;

		//Settings
		public Sprite SettingsSoundActive;
		public Sprite SettingsSoundUnactive;
		public Sprite SettingsMusicActive;
		public Sprite SettingsMusicUnactive;

		public Sprite TipBoosterBomb;
		public Sprite TipBoosterCluster;
		public Sprite TipBoosterSuper;
		public Sprite TipBoostersCombo;
		public Sprite TipPowerUpNet;
		public Sprite TipPowerUpCase;
		public Sprite TipPowerUpFrobscottle;
		public Sprite TipPowerUpUpSnozzcumber;
		public Sprite TipPowerUpTrumpet;

		public Sprite LevelNarrativeLORVOZA;
		public Sprite LevelNarrativeSophie;
		public Sprite ProfileEmpty;

		/// <summary>
		/// Maps each of nine TipType cases to its tip sprite; PowerUpSnozzcumber reads the field
		/// TipPowerUpUpSnozzcumber. Any TipType not listed returns null, so adding a tip type needs
		/// a new case here as well as a field.
		/// </summary>
		public Sprite GetTipSprite(TipType type)
		{
			Sprite sprite = null;
			switch (type)
			{
				case TipType.BoosterBomb:              	sprite = TipBoosterBomb;			break;
				case TipType.BoosterCluster:            sprite = TipBoosterCluster;         break;
				case TipType.BoosterSuper:            	sprite = TipBoosterSuper;      		break;
				case TipType.BoostersCombo:            	sprite = TipBoostersCombo;          break;
				case TipType.PowerUpNet:				sprite = TipPowerUpNet;		        break;
				case TipType.PowerUpCase:        		sprite = TipPowerUpCase;         	break;
				case TipType.PowerUpFrobscottle:  		sprite = TipPowerUpFrobscottle;     break;
				case TipType.PowerUpSnozzcumber:        sprite = TipPowerUpUpSnozzcumber;  	break;
				case TipType.PowerUpTrumpet:            sprite = TipPowerUpTrumpet;         break;
			}
			return sprite;
		}

		/// <summary>
		/// Only LORVOZA and Sophie map to sprites; other values give null.
		/// </summary>
		public Sprite GetLevelNarrativeSprite(NarrativeCharacterType type)
		{
			Sprite sprite = null;
			switch (type)
			{
				case NarrativeCharacterType.LORVOZA:              	sprite = LevelNarrativeLORVOZA;	 break;
				case NarrativeCharacterType.Sophie:            	sprite = LevelNarrativeSophie; break;
			}
			return sprite;
		}

		/// <summary>
		/// Only Life and Phizzwizard map to a picture; any other MessageResourceType returns null.
		/// </summary>
		public Sprite GetMessagePicture(MessageResourceType type)
		{
			Sprite sprite = null;
			switch(type)
			{
				case MessageResourceType.Life:				sprite = MessageLife;		break;
				case MessageResourceType.Phizzwizard:		sprite = MessagePhizzwizard;	break;
			}
			return sprite;
		}
				
	}
}
