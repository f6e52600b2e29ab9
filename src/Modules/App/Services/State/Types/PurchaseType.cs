/*
 * Numbers purchasable items in one unbroken sequence from 1 to 12, so no two items share a value.
 */
namespace Modules.App.Services.State.Types
{
    public enum PurchaseType
    {
        None = 0,

        // Power ups
        Powerup_Net = 1,
        Powerup_Case = 2,
        Powerup_DreamTrumpet = 3,
        Powerup_Frobscottle = 4,
        Powerup_Snozzcumber = 5,

        // Coins packs
        CoinsPack_1 = 6,
        CoinsPack_2 = 7,
        CoinsPack_3 = 8,
        CoinsPack_4 = 9,
        CoinsPack_5 = 10,

        // Special offer
        CoinsPack_SpecialOffer = 11,

        /// <summary>
        /// StartCoinsPack = 12 lies outside the CoinsPack_1–5 range of 6–10 and after the special
        /// offer.
        /// </summary>
        StartCoinsPack = 12
    }
}
