/*
 * Coin pack offer; its int Discount hides PurchaseBase's string Discount.
 */
using Modules.App.Domain.Base;

namespace Modules.App.Domain
{
    public class CoinsPackPurchase: PurchaseBase
    {
        public int Discount;
    }
}
