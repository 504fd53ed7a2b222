using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Custom Purchaser implementation.
/// - ID of items.
/// - StoreController to look for items, buy, etc
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// General product IDs. onCoinsItemClick passes these same strings literally and setPoints
    /// switches on them, so a rename must change all three places.
    /// </summary>
    public const string ITEM1 = "item1";
    public const string ITEM2 = "item2";
	public const string ITEM3 = "item3";
	public const string ITEM4 = "item4";
	public const string ITEM5 = "item5";
	public const string ITEM6 = "item6";
	
	/// <summary>
	/// These are static, so the store connection outlives this instance, and a later Purchaser
	/// skips initialization.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription = "subscription";
	
    /// <summary>
    /// App Store IDs, each paired with the ITEM constant of the same number.
    /// </summary>
    private static string kProductNameAppleConsumable1 = "com.veldeno.guesstherestaurant.item1";
	private static string kProductNameAppleConsumable2 = "com.veldeno.guesstherestaurant.item2";
	private static string kProductNameAppleConsumable3 = "com.veldeno.guesstherestaurant.item3";
	private static string kProductNameAppleConsumable4 = "com.veldeno.guesstherestaurant.item4";
	private static string kProductNameAppleConsumable5 = "com.veldeno.guesstherestaurant.item5";
	private static string kProductNameAppleConsumable6 = "com.veldeno.guesstherestaurant.item6";
	
	/// <summary>
	/// Google Play IDs are identical to the general IDs.
	/// </summary>
	private static string kProductNameGooglePlayConsumable1 = "item1";
	private static string kProductNameGooglePlayConsumable2 = "item2";
	private static string kProductNameGooglePlayConsumable3 = "item3";
	private static string kProductNameGooglePlayConsumable4 = "item4";
	private static string kProductNameGooglePlayConsumable5 = "item5";
	private static string kProductNameGooglePlayConsumable6 = "item6";

	/// <summary>
	/// Only the first instance starts initialization; later ones find the static controller already
	/// set.
	/// </summary>
	void Start() {
		if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
	}
	
	/// <summary>
	/// Returns early once both static references are set. Otherwise it registers all six items as
	/// consumables, and the result arrives later in OnInitialized or OnInitializeFailed.
	/// </summary>
	public void InitializePurchasing() 
	{
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }	
		
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		// Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
		builder.AddProduct(ITEM1, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable1, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable1, GooglePlay.Name }
        });
		
		builder.AddProduct(ITEM2, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable2, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable2, GooglePlay.Name }
        });
		
		builder.AddProduct(ITEM3, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable3, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable3, GooglePlay.Name }
        });
		
		builder.AddProduct(ITEM4, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable4, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable4, GooglePlay.Name }
        });
		
		builder.AddProduct(ITEM5, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable5, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable5, GooglePlay.Name }
        });
		
		builder.AddProduct(ITEM6, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable6, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable6, GooglePlay.Name }
        });
		
		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
	}

    /// <summary>
    /// OnInitialized sets both references together, so both must be non-null.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable()
    {
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.        
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// Never throws. A missing initialization, an unknown or unavailable product, or a store
    /// exception only logs. Coins are granted later, in ProcessPurchase, not here.
    /// </summary>
    public void BuyProductID(string productId)
    {
        // If the stores throw an unexpected exception, use try..catch to protect my logic here.
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);
				
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }   
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });

        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
	
	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
        
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
	
	/// <summary>
	/// The score bar is looked up by name and may be absent from the current scene; the points are
	/// already stored either way.
	/// </summary>
	private static void updateScore() {
		GameObject bar = GameObject.Find("Bar");
		if (bar != null) {
			bar.GetComponent<BarController>().updateScore();
		}
	}

	/// <summary>
	/// Adds the pack's coins to "gamePoints" and sets "no_ads" to 1 for every pack: item1 400,
	/// item2 1000, item3 2500, item4 7000, item5 15000, item6 35000. An unknown ID changes nothing.
	/// </summary>
	private static void setPoints(String itemId) {
		switch (itemId) {		
		case ITEM1:
			// gamePoints is declared in the first case and reused by the others because all cases
			// share one switch scope.
			var gamePoints = PlayerPrefs.GetInt("gamePoints", 0);
			PlayerPrefs.SetInt("gamePoints", gamePoints + 400);
			PlayerPrefs.SetInt("no_ads", 1);
			updateScore();
			break;
		case ITEM2:
			gamePoints = PlayerPrefs.GetInt("gamePoints", 0);
			PlayerPrefs.SetInt("gamePoints", gamePoints + 1000);
			PlayerPrefs.SetInt("no_ads", 1);
			updateScore();
			break;
		case ITEM3:			
			gamePoints = PlayerPrefs.GetInt("gamePoints", 0);
			PlayerPrefs.SetInt("gamePoints", gamePoints + 2500);
			PlayerPrefs.SetInt("no_ads", 1);
			updateScore();
			break;
		case ITEM4:			
			gamePoints = PlayerPrefs.GetInt("gamePoints", 0);
			PlayerPrefs.SetInt("gamePoints", gamePoints + 7000);
			PlayerPrefs.SetInt("no_ads", 1);
			updateScore();
			break;
		case ITEM5:			
			gamePoints = PlayerPrefs.GetInt("gamePoints", 0);
			PlayerPrefs.SetInt("gamePoints", gamePoints + 15000);
			PlayerPrefs.SetInt("no_ads", 1);
			updateScore();
			break;
		case ITEM6:			
			gamePoints = PlayerPrefs.GetInt("gamePoints", 0);
			PlayerPrefs.SetInt("gamePoints", gamePoints + 35000);
			PlayerPrefs.SetInt("no_ads", 1);
			updateScore();
			break;	
		}
		
		
	}
	
    /// <summary>
    /// Credits coins synchronously and returns Complete, so the store finishes the consumable at
    /// once; every call credits the pack again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		setPoints(args.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
