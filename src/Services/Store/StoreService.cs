/*
 * Runs in-app purchases. External purchases go through the IAPManager singleton and its callbacks;
 * internal ones are checked locally against coins and game state, then confirmed by a server
 * command. Initialize must run before InitializeProducts, which registers product, failure and
 * cancel handlers; when products load, StoreModel's external list is rebuilt with store prices and
 * sorted. Results are reported through PurchaseSuccessSignal and PurchaseFailedSignal.
 */
using Common.Tools.Singleton;
using Common.Utils;
using Modules.App.Data.Purchases;
using Modules.App.Data.Resources;
using Modules.App.Data.Settings.Configuration.Store;
using Modules.App.Helpers;
using Modules.App.Services.Base;
using Modules.App.Services.Store.Constants;
using Modules.Game.Core.Context.Scope.Signals;
using System;
using System.Collections.Generic;

namespace Modules.App.Services.Store
{
	public class StoreService : ServiceBase
	{
		private IAPConfiguration _iapConfiguration;

		/// <summary>
		/// Stores the configuration that product setup and purchase callbacks read, and copies the
		/// Google Play public key into IAPBaseSettings.
		/// </summary>
		public void Initialize(IAPConfiguration iapConfiguration)
		{
			base.Initialize();

			_iapConfiguration = iapConfiguration;

			IAPBaseSettings.AndrodPublicKey = _iapConfiguration.GooglePlayStorePublicKey;
		}

		/// <summary>
		/// Reads IAPManager's product list, so it is false while that list is empty.
		/// </summary>
		public bool HasProducts()
		{
			return _iapManager.Products.Count > 0;
		}

		public void PurchaseItem(string id)
		{
			ProcessPurchase(id);
		}

		public void PurchaseItem(Purchase purchase)
		{
			ProcessPurchase(purchase);
		}

		private IAPManager _iapManager { get { return MonoGlobalSingleton<IAPManager>.Instance; } }

		/// <summary>
		/// Skips setup while products exist; InitializeProducts adds handlers with +=, so each
		/// further call adds another subscription and handlers run more than once per event.
		/// </summary>
		public void TryInitializeProducts()
		{
			if(!HasProducts())
			{
				InitializeProducts();
			}
		}

		public void InitializeProducts()
		{
			DebugLog("InitializeProducts");

			IAPBaseSettings.ProductsId = _appInject.StoreModel.GetStoreIDsList();
			// Plain assignment, so it replaces any earlier verification callback.
			_iapManager.OnPurchaseVerification = OnExternalPurchaseVerification;
			_iapManager.InitializePurchasesManager(_iapConfiguration.UseServerVerification);
			_iapManager.CreateListOfProducts();
			_iapManager.OnProductLoaded += StoreService_ProductLoaded;
			_iapManager.OnPurchaseFailed += PurchaseFailed;
			_iapManager.OnPurchaseCancelled += PurchaseCancelled;
		}

		private void DebugLog(string log)
		{
			DebugUtils.Log(log, DebugGroup.IAP);
		}

		/// <summary>
		/// Takes no purchase, so the failure is reported against StoreModel.CurrentPurchase.
		/// </summary>
		private void PurchaseFailed()
		{
			_appInject.PurchaseFailedSignal.Dispatch(_appInject.StoreModel.CurrentPurchase, PurchaseFailTypes.PurchaseFailed);
		}

		private void PurchaseCancelled()
		{
			_appInject.PurchaseFailedSignal.Dispatch(_appInject.StoreModel.CurrentPurchase, PurchaseFailTypes.PurchaseCancelled);
		}

		private void ProcessPurchase(string id)
		{
			Purchase purchase = _appInject.StoreModel.GetPurchaseByID(id);
			ProcessPurchase(purchase);
		}

		/// <summary>
		/// A null purchase, for example from an unknown id, is dropped with no signal. Target types
		/// other than External and Internal only reach the log.
		/// </summary>
		private void ProcessPurchase(Purchase purchase)
		{
			if(purchase == null)
			{
				return;
			}

			switch(purchase.TargetType)
			{
				case PurchaseTargetType.External:
					ProcessExternalPurchase(purchase);
					break;
				case PurchaseTargetType.Internal:
					ProcessInternalPurchase(purchase);
					break;
			}
			PurchaseProduct product = purchase.Product;
			DebugLog(string.Format("StoreService: Purchase {0} Item: {1}", purchase.TargetType, product.Id));
		}

		private void ProcessExternalPurchase(Purchase purchase)
		{
			// Reassigned on every external purchase, so only this handler is called back.
			MonoGlobalSingleton<IAPManager>.Instance.OnProductPurchased = OnExternalProductPurchased;

			PurchaseProduct product = purchase.Product;
			MonoGlobalSingleton<IAPManager>.Instance.Buy(product.Id);
		}

		private Purchase GetExternalPurchaseByID(string productID)
		{
			return _appInject.StoreModel.GetPurchaseByID(productID);
		}

		/// <summary>
		/// An unknown product id is reported as a failed purchase. Without server verification,
		/// coins are added from product.Amount and the player is saved; with it, no coins are
		/// credited here. The success signal is sent in both cases.
		/// </summary>
		private void OnExternalProductPurchased(string productID, int purchaseNumber, bool isTest)
		{
			Purchase purchase = GetExternalPurchaseByID(productID);
			if(purchase == null)
			{
				PurchaseFailed();
				return;
			}
			PurchaseProduct product = purchase.Product;
			if(!_iapConfiguration.UseServerVerification)
			{
				_appInject.CoinsCommands.AddCoins((int)product.Amount);
				_appInject.PlayerCommands.SaveLocalPlayer(true);
			}
			_appInject.PurchaseSuccessSignal.Dispatch(purchase);
		}


		/// <summary>
		/// Sends the raw purchase data to the server. On success the product is consumed on Google
		/// Play before the lookup, so it is consumed even with no matching purchase; a found
		/// purchase is logged to analytics and passed to IAPManager.PurchasedDone. Server failure
		/// goes to PurchaseFailed.
		/// </summary>
		private void OnExternalPurchaseVerification(object[] data)
		{
			DebugLog("OnExternalPurchaseVerification " + data);

			_appInject.ServerCommands.InApp(data,
				(string product_id, int count, bool isTest) =>
				{
					GoogleIAB.consumeProduct (product_id);

					Purchase purchase = GetExternalPurchaseByID(product_id);
					if (purchase != null) {
						DebugLog("Purchase Verification" + product_id + "\n IsTest = " + isTest + "\n\n\n");

						_appInject.AnalyticsCommands.LogPurchase (isTest, purchase);

						MonoGlobalSingleton<IAPManager>.Instance.PurchasedDone (product_id, count, isTest);
					} else {
						PurchaseFailed();
					}
				}
				,
				PurchaseFailed
			);
		}

		private void ProcessInternalPurchase(Purchase purchase)
		{
			// A purchase failing local checks returns here without any failure signal.
			if(!InternalPurchaseValidation(purchase))
			{
				return;
			}
			_appInject.ServerCommands.InternalPurchaseCommon(purchase,
				() =>
				{
					// On server success the player is saved before the purchase is recorded,
					// logged and announced.
					_appInject.PlayerCommands.SaveLocalPlayer(true);
		
					_appInject.PurchasesCommands.MakePurchase(purchase.Product.Id);
					_appInject.AnalyticsService.LogDeltaDNAPurchase(purchase);
					_appInject.PurchaseSuccessSignal.Dispatch(purchase);
				},
				() =>
				{
					_appInject.PurchaseFailedSignal.Dispatch(purchase, PurchaseFailTypes.ServerFailed);
				}
			);
		}

		/// <summary>
		/// Checks coins first, with the price truncated to int, then by product type: Lifes always
		/// pass, LifesRefill only when lives are not full, Moves only when the target is incomplete
		/// and its limitation's currentValue is 0, each power-up only when the player has none of
		/// it; other types pass. Example: Moves with currentValue 3 returns false.
		/// </summary>
		private bool InternalPurchaseValidation(Purchase purchase)
		{
			PurchasePrice price = purchase.Price;
			PurchaseProduct product = purchase.Product;
			int priceCoins = (int)price.Price;
			if(!_appInject.CoinsCommands.HasCoinsFor(priceCoins))
			{
				return false;
			}

			switch(product.Type)
			{
				case VirtualResourceType.Lifes:
					return true;
				case VirtualResourceType.LifesRefill:
					return !_appInject.ClientService.HasFullLifes();
				case VirtualResourceType.Moves:
					m3core.v3.api.ITarget target = _appInject.InGameModel.LevelTarget;
					return !target.complete && target.limitation.currentValue == 0;
				case VirtualResourceType.PowerupShuffle:
					return _appInject.PowerupsCommands.HasNoPowerUp(Data.Powerups.PowerUpType.Shuffle);
				case VirtualResourceType.PowerupRemoveOne:
					return _appInject.PowerupsCommands.HasNoPowerUp(Data.Powerups.PowerUpType.RemoveOne);
				case VirtualResourceType.PowerupRemoveLine:
					return _appInject.PowerupsCommands.HasNoPowerUp(Data.Powerups.PowerUpType.RemoveLine);
				case VirtualResourceType.PowerupSwapTwo:
					return _appInject.PowerupsCommands.HasNoPowerUp(Data.Powerups.PowerUpType.SwapTwo);
				case VirtualResourceType.PowerupRemove3Area3x3:
					return _appInject.PowerupsCommands.HasNoPowerUp(Data.Powerups.PowerUpType.Remove3Area3x3);
			}
			return true;
		}

		/// <summary>
		/// Matches each loaded store product to a StoreModel purchase by product id and fills in
		/// its prices and currency; products with no match are dropped.
		/// </summary>
		private void StoreService_ProductLoaded()
		{
			List<global::IAPProduct> products = MonoGlobalSingleton<IAPManager>.Instance.Products;

			DebugLog("START LOADING PRODUCTS\n " + products.Count);

			List<Purchase> tmpProducts = new List<Purchase>();
			foreach(global::IAPProduct product in products)
			{
				Purchase purchase = _appInject.StoreModel.GetPurchaseByID(product.productId);
				if(purchase != null)
				{
					purchase.Price.FormattedPrice = product.formattedPrice;
					string[] tmp = ProductUtils.ParsePrice(product.price);
					purchase.Price.Currency = tmp[0];
					// ParsePrice must return at least two parts, currency then number; float.Parse
					// reads the number with the current culture's format.
					purchase.Price.Price = float.Parse(tmp[1]);
					purchase.Price.Code = product.currencyCode;
					tmpProducts.Add(purchase);
				}
			}

			// The list is rebuilt and sorted by ascending price, so 4.99, 0.99, 1.99 become 0.99,
			// 1.99, 4.99, before access is enabled and listeners are told.
			_appInject.StoreModel.ResetExternalPurchase();
			_appInject.StoreModel.ExternalPurchasesList.AddRange(tmpProducts);
			_appInject.StoreModel.ExternalPurchasesList.Sort((Purchase x, Purchase y) => { return x.Price.Price.CompareTo(y.Price.Price); });
			_appInject.StoreModel.AccessExternalPurchase = true;
			_appInject.ExternalPurchasesListLoaded.Dispatch();
			DebugLog("\nEND LOADING PRODUCTS");
		}
	}
}
