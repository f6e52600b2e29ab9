/*
 * Numbers the purchase-result contexts: free coins, successful purchase and unsuccessful purchase.
 */
namespace Modules.Mediators.Popups.ResultPurchase
{
    public enum ResultPurchaseContext
    {
        None = 0,
        FreeCoins = 1,
        PurchaseSuccessful = 2,
        PurchaseUnsuccessful = 3
    }
}
