using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class GooglePlayPay : MonoBehaviour, IStoreListener
{
	//インスタンスを実体化するための変数
    public static GooglePlayPay instance;

    private const string product_1 = "ad_01";
    //transactionの通信中に表示するUIの場所
    public GameObject waitGameObject;
	// モバイルプラットフォームの特定の実装を参照する
    private static IStoreController m_StoreController; 
    private static IExtensionProvider m_StoreExtensionProvider;
	// ネットワークの状況により、決済を一時受け付けないフラグに使用する変数
	private bool PurchaseAvailable;
	// Product identifiers for all products capable of being purchased: 
	// "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
	// counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
	// also on each platform's publisher dashboard (iTunes Connect, Google Play Alpha/Beta, etc.)

    // 消費型の商品ID
    public static string kProductIDConsumable =  "consumable";

	// 非消費型の商品ID
	public static string kProductIDNonConsumable = "nonconsumable";

	// サブスクリプション型の商品ID
	public static string kProductIDSubscription =  "subscription";

	// サブスクリプション商品（iOS)
	private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";

	// サブスクリプション商品 (GooglePlay)
	private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original";

	void Awake()
	{
        // The first instance to wake becomes the shared one; later ones are not registered.
        if(instance == null)
        {
			instance = this;
		}
	}

	void Log(string t)
	{
		Debug.Log (t);
	}

	void Start() {
		SetWaitObjState(false);
		UpdateEnable();
	}

    public void UpdateEnable()
    {
		// Reachability is re-read on each call, so initialization is retried only when a network
		// exists and no controller has been stored yet.
		CheckNet();

        //ネットワークに接続していて、まだ初期化されていない場合は課金を初期化する
        if (PurchaseAvailable && m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

	void CheckNet()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			PurchaseAvailable = false;
		}
		else
		{
			PurchaseAvailable = true;
        }
    }

	/// <summary>
	/// iOSまたはAndroidのプラットフォームの1回だけ初期化の処理
	/// </summary>
	public void InitializePurchasing() 
	{
		//すでに初期化されている場合は、何も行いませんが、
		// Only say we are initialized if both the Purchasing references are set.
		if (IsInitialized()) 
		{
			return;
		}
		// Only product_1 is registered, as non-consumable, under the same id for both stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.

        builder.AddProduct(product_1, ProductType.NonConsumable, new IDs
        {
            {product_1, "GooglePlay"},
            {product_1, "AppleAppStore"},

        });

		// Initialization is asynchronous; the result arrives in OnInitialized or
		// OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
    }

	bool IsInitialized()
	{
		//Purchasingにより、Only say we are initialized if both the Purchasing 参照のは、設定
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	//課金BOXを表示する処理　消費型
	public void BuyConsumable() {
        BuyProductID(kProductIDConsumable);
    }

    //課金BOXを表示する處理　非消費型
	public void BuyNonConsumable() {
		BuyProductID(kProductIDNonConsumable);
    }

    //課金BOXを表示する処理　サブスクリプション型
	public void BuySubscription() {
		BuyProductID(kProductIDSubscription);
    }

	
	public void BuyProductID(string productId)
	{
		CheckNet();
		// A purchase needs both a live network and stored store handles; otherwise the overlay is
		// hidden and nothing is requested.
		if (PurchaseAvailable && IsInitialized())
		{
			// Fetch the Product reference from Unity Purchasing
			Product product = m_StoreController.products.WithID(productId);
			//発売フラグによる対応
			if (product != null && product.availableToPurchase)
			{
				Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// Shown before the asynchronous request starts.
				SetWaitObjState(true);
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				SetWaitObjState(false);
			}
		}
		else
		{
			Log("BuyProductID FAIL. Not initialized.");
			SetWaitObjState(false);
		}
	}

	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Log("RestorePurchases FAIL. Not initialized.");
			SetWaitObjState(false);
			return;
		}

		// iOS and OS X 端末のみ。Application.platform が RuntimePlatform.IPhonePlayer 、もしくは　RuntimePlatform.OSXPlayerの場合
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) 
		{
			// Fetch the Apple store-specific subsystem.
			Log("RestorePurchases started ...");

			// Begin the asynchronous process of restoring purchases.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Restored purchases arrive through ProcessPurchase; this callback only reports that
			// the restore request ended.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.            
				Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} 
		else 
		{
			Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// iPhone/Android端末で呼び出される
		Log("OnInitialized: PASS");

		// Storeコントローラー、拡張プロバイダーの初期化
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// iPhone/Android端末で呼び出される
		Log("OnInitializeFailed InitializationFailureReason:" + error);
		SetWaitObjState(false);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
        // The receipt is a JSON object holding Store and Payload; an undecodable receipt is
        // completed without granting anything.
        Dictionary<string, object> dict = (Dictionary<string, object>)MiniJson.JsonDecode(args.purchasedProduct.receipt);
		if ( dict == null )
		{
			SetWaitObjState(false);
			return PurchaseProcessingResult.Complete;
		}

		string store = (string)dict["Store"];
		string payload = (string)dict["Payload"];

		
		if (Application.platform == RuntimePlatform.Android)
		{
			// Failures in the Android branch are only printed; the purchase is still returned as
			// Complete below.
			try
			{
				PlayerPrefs.SetString("noAd", false.ToString());
				YoMob.instance.uploadPayUser();

				// JSON
				Dictionary<string, object> dict_payload = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                string json = (string)dict_payload["json"];
				string signature = (string)dict_payload["signature"];
			}
			catch (Exception e)
			{
				print(e);
			}
		}
		else if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			SetWaitObjState(false);
		}
		// Returning Complete tells Unity Purchasing the purchase is finished and need not be
		// delivered again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// iPhone/Android端末で呼び出される
		Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		SetWaitObjState(false);
	}

	/// <summary>
	/// Tolerates an unassigned overlay.
	/// </summary>
	void SetWaitObjState(bool ifShow)
	{
		if (waitGameObject != null)
		{
			waitGameObject.SetActive(ifShow);
		}
	}
}
