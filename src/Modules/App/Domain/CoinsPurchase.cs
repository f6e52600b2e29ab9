/*
 * Coin offer that adds a price kept as text beside the inherited integer prices.
 */
using Modules.App.Domain.Base;

namespace Modules.App.Domain
{
    public class CoinsPurchase: PurchaseBase
    {
        public string CurrencyPrice;
    }
}
