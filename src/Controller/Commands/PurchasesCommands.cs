using Modules.App.Controller.Commands.Base;
using Modules.App.Services.SQLite.Wrap;

namespace Modules.App.Controller.Commands
{
    /// <summary>
    /// Counts, in the local save, how many times each product has been bought.
    /// </summary>
    public class PurchasesCommands : CommandsBase
    {
        public PurchasesCommands()
        {
        }

        /// <summary>
        /// 0 for a product never bought.
        /// </summary>
        public int GetAmountPurchaseMade(string productId)
        {
            SqlPurchase purchase = _appInject.SQLGameService.GetPurchase(productId);
            return purchase == null ? 0 : purchase.madePurchased;
        }

        public void MakePurchase(string productId)
        {
            SqlPurchase purchase = _appInject.SQLGameService.GetPurchase(productId) ?? new SqlPurchase { purchaseId = productId };
            purchase.madePurchased++;
            _appInject.SQLGameService.SetPurchase(purchase);
        }
    }
}
