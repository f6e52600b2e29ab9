using Modules.App.Domain.Base;

namespace Modules.App.Domain
{
    /// <summary>
    /// A power-up (booster) bought with coins.
    /// </summary>
    public class PowerupPurchase : PurchaseBase
    {
    }
}
