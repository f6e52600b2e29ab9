
/*
 * Lists purchase item identifiers as lowercase strings: five power-ups, a lives refill, extra
 * moves, a location unlock and start coins. It also holds two reverse-domain identifiers, one for
 * the app bundle and one for IAP naming.
 */
namespace Modules
{
    namespace App
    {
        namespace Models
        {
            namespace Types
            {
                namespace Const
                {

                    public class PurchaseItems
					{
						
						/// <summary>
						/// Item keys are lowercase without separators, except StartCoins, which
						/// uses an underscore.
						/// </summary>
						public static readonly string PowerupNet = "powerupnet";
						public static readonly string PowerupTrumpet = "poweruptrumpet";
						public static readonly string PowerupSuitcase = "powerupsuitcase";
						public static readonly string PowerupFrobs = "powerupfrobs";
						public static readonly string PowerupSnozz = "powerupsnozz";
						
						public static readonly string LivesRefill = "livesrefill";
						
						public static readonly string ExtraMoves = "extramoves";
						public static readonly string LocationUnlock = "locationunlock";
						
						public static readonly string StartCoins = "start_coins";
						
						public static readonly string BundleId = "com.welvinorgames.bigfriendlygiant";
						public static readonly string IapName = "com.rg.lorvoza";

                    }
                }
            }
        }
    }
}
