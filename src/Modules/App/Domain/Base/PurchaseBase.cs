/*
 * Plain data describing one store offer, with no behavior of its own; the coin purchase classes
 * derive from it and add one field each.
 */
using Modules.App.Services.State.Types;

namespace Modules.App.Domain.Base
{
    public class PurchaseBase
    {
        public string Name;
        public int Amount;
        public int Price;
        public int Price2;
        public string Discount;
        public bool IsDiscount;
        public PurchaseType Type;
        public string Category;
        public bool IsHotSell;
        public bool IsNewSell;
    }
}
