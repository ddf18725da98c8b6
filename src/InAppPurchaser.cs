/*
 * Wraps Unity IAP in a singleton that survives scene loads. InitializePurchasing registers store
 * products from master data and starts UnityPurchasing; OnInitialized then stores the controller
 * and extension provider that IsInitialized checks. BuyProductID starts a purchase and sets
 * m_Purchaseing. ProcessPurchase sends the receipt to the game server and answers Pending. Update
 * polls that request each frame, confirming on success and resending the same receipt otherwise.
 * m_Purchaseing is cleared only there or in OnPurchaseFailed; IsProcessing, IsError and ErrorType
 * report the outcome.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class InAppPurchaser : App.SingletonMonoBehaviour<InAppPurchaser>, IStoreListener	
{
	// Unity IAP objects 
	private IStoreController m_StoreController;
	private IExtensionProvider m_StoreExtensionProvider;

	private PurchaseFailureReason m_ErrorReason = PurchaseFailureReason.Unknown;
	/// <summary>
	/// Starts true, so IsError is false before any purchase; BuyProductID resets it on each
	/// accepted purchase.
	/// </summary>
	private bool m_PurchaseSuccess = true;	
	/// <summary>
	/// Non-null while a receipt waits for server acceptance; this drives the polling in Update.
	/// </summary>
	private Product m_ProcessingProduct;
	/// <summary>
	/// Zero means no server request is outstanding.
	/// </summary>
	private int m_NwHandle = 0;
	private bool m_Purchaseing = false;
	
	public bool IsProcessing { get { return m_Purchaseing; } }
	public bool IsError { get { return m_PurchaseSuccess == false; } }	
	public bool IsInitializing {get { return IsInitialized() == false; } }
	public PurchaseFailureReason ErrorType {get { return m_ErrorReason; } }
	
	protected override void OnAwake()
	{
		// Keeps the listener, and any pending receipt it holds, alive across scene loads.
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	public void InitializePurchasing() 
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			return;
		}

		StandardPurchasingModule myStandardPurchasingModule = StandardPurchasingModule.Instance();
		myStandardPurchasingModule.useMockBillingSystem 			= true;
		myStandardPurchasingModule.useFakeStoreUIMode				= FakeStoreUIMode.StandardUser;
		
		var builder = ConfigurationBuilder.Instance(myStandardPurchasingModule);
		
		//目的のプラットホーム
		App.Env.PlatformType platForm = App.Env.PlatformType.Android;
		
		//マスターを読む。
		var lists = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMoneyShopPlatformDataList(platForm);

		Debug.Log("target:" + platForm);
		if (platForm == App.Env.PlatformType.iOS)
		{
			var storeIdList = new List<string>();
			Debug.Log("Purchase List Add---------------------------------------------");
			for (int i = 0; i < lists.Length; ++i)
			{
				// Empty store IDs and repeats are skipped; for example, rows X, X, Y register only
				// X and Y.
				if (string.IsNullOrEmpty(lists[i].StoreId) == true) continue;
				if (storeIdList.Exists(dat => dat == lists[i].StoreId) == true) continue;
				builder.AddProduct(lists[i].StoreId, ProductType.NonConsumable, new IDs(){{ lists[i].StoreId, AppleAppStore.Name}});
				storeIdList.Add(lists[i].StoreId); 
				Debug.Log("StoreID:" + lists[i].StoreId);
			}
			Debug.Log("Purchase List Add---------------------------------------------");
		}
		else
		{
			var storeIdList = new List<string>();
			Debug.Log("Purchase List Add---------------------------------------------");
			for (int i = 0; i < lists.Length; ++i)
			{
				if (string.IsNullOrEmpty(lists[i].StoreId) == true) continue;
				if (storeIdList.Exists(dat => dat == lists[i].StoreId) == true) continue;
				builder.AddProduct(lists[i].StoreId, ProductType.Consumable, new IDs(){{ lists[i].StoreId, GooglePlay.Name}});
				storeIdList.Add(lists[i].StoreId); 
				Debug.Log("StoreID:" + lists[i].StoreId);
			}
			Debug.Log("Purchase List Add---------------------------------------------");
		}

		// The GooglePlayTangle bytes are Base64-encoded and set as the Google Play public key.
		// Initialize answers asynchronously through OnInitialized or OnInitializeFailed.
		string tangle = Convert.ToBase64String(UnityEngine.Purchasing.Security.GooglePlayTangle.Data());
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(tangle);
		UnityPurchasing.Initialize(this,builder);
	}

	private bool IsInitialized()
	{
	    // Only say we are initialized if both the Purchasing references are set.
		return (m_StoreController != null && m_StoreExtensionProvider != null);
	}

	/// <summary>
	/// Returns true only when InitiatePurchase was called; the outcome comes later through
	/// ProcessPurchase or OnPurchaseFailed. Each false path sets m_PurchaseSuccess false with a
	/// reason: PurchasingUnavailable when uninitialised or busy, ProductUnavailable for a missing
	/// or unbuyable product, Unknown on an exception.
	/// </summary>
	public bool BuyProductID(string productId)
	{
		try	
		{
			if (IsInitialized() && !m_Purchaseing)
			{
				Product product = m_StoreController.products.WithID(productId);
				
				if (product != null && product.availableToPurchase)
				{
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
					// The flags are set before InitiatePurchase, so a synchronous failure callback
					// clears them again.
					m_Purchaseing	= true;
					m_PurchaseSuccess = true;
					// The user ID is passed as the purchase's developer payload.
					string accountID = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserID;
 					
					m_StoreController.InitiatePurchase(product, accountID);
					return true;
				}
				else
				{
					Debug.Log("BuyProductID:" + productId + " FAIL. Not purchasing product, either is not found or is not available for purchase");
					m_ErrorReason = PurchaseFailureReason.ProductUnavailable;
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
				m_ErrorReason = PurchaseFailureReason.PurchasingUnavailable;
			}
		}
		catch (Exception e)
		{
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);

			m_ErrorReason = PurchaseFailureReason.Unknown;
		}

		m_PurchaseSuccess = false;
		return false;
	}
	
	public void RestorePurchases()
	{
		// Restoring runs only on Apple players; other platforms just log.
		if (!IsInitialized())
		{
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log ("RestorePurchases started ...");
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((bool result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//以下リスナーが自動的に呼び出される
    //初期化成功リスナー
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized: PASS");
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

		// Logs every configured product with its store ID and localized title.
		if( m_StoreController != null )
		{
			var allProductList = m_StoreController.products.all;
			foreach( var p  in allProductList)
			{
				
				Debug.Log("ID:" + p.definition.id + " ProductID:" + p.definition.storeSpecificId + " ProductTitle'" + p.metadata.localizedTitle + "'");
			}
		}
	}

	//初期化失敗リスナー
	public void OnInitializeFailed ( InitializationFailureReason error)
	{
		// Failure is only logged. IsInitialized stays false, so a later InitializePurchasing call
		// tries again.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	//購入成功リスナー
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		// A receipt is stored and sent to the server, and Pending keeps the store transaction open
		// until Update confirms it. An empty receipt is completed at once.
		if (string.IsNullOrEmpty (args.purchasedProduct.receipt) == false) 
		{
				m_ProcessingProduct = args.purchasedProduct;
				m_NwHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestPurchase(
					m_ProcessingProduct.receipt, m_ProcessingProduct.metadata.isoCurrencyCode,
					string.Format("{0}", m_ProcessingProduct.metadata.localizedPrice.ToString())));

				return PurchaseProcessingResult.Pending;

		}
		return PurchaseProcessingResult.Complete;
	}
	
	
	/// <summary>
	/// Runs every frame. A server success confirms the pending purchase and clears all purchase
	/// state. Any other result releases the handle and resends the same receipt, and this repeats
	/// with no limit until the server succeeds.
	/// </summary>
	public void Update()
	{
		if (m_ProcessingProduct != null)
		{

			if (m_NwHandle != 0 && App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(m_NwHandle))
			{
				NetworkRequestPurchase requestObj = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(m_NwHandle) as NetworkRequestPurchase;
				bool bRetry = true;
				if (requestObj != null 
				 	&& requestObj.response.result_code == NetWorkError.ErrorStatus.SUCCESS )
				{
				 	//完了	
					m_StoreController.ConfirmPendingPurchase(m_ProcessingProduct);
					App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy (m_NwHandle);
					
					bRetry = false;
					
					m_NwHandle = 0;
					m_ProcessingProduct	= null;
					m_Purchaseing		= false;
				}
				//アプロードが失敗したら、もう一回。
				App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy (m_NwHandle);
				m_NwHandle = 0;
				if( bRetry )
				{
					m_NwHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestPurchase(
						m_ProcessingProduct.receipt, m_ProcessingProduct.metadata.isoCurrencyCode,
						string.Format("{0}", m_ProcessingProduct.metadata.localizedPrice.ToString())));
				}
			}
		}
	}

	//購入失敗リスナー
	public void OnPurchaseFailed( Product product,  PurchaseFailureReason failureReason )
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Clears m_Purchaseing so BuyProductID accepts a new purchase, and records the reason for
		// ErrorType.
		m_ErrorReason		= failureReason;
		m_PurchaseSuccess 	= false;
		m_Purchaseing		= false;
	}


	[Serializable]
	public class Response
	{
		public string	Store;
		public string	TransactionID;
		public string	Payload;
	};
	
	
	private class PertherReceipt
	{
		public string Store = string.Empty;
		public string TransactionID = string.Empty;
		public string Payload = string.Empty;
	}
	
	private class PertherPayloadAndroid
	{
		public string json = string.Empty;
		public string signature = string.Empty;
	}
	
	
}
