/*
 * Wraps Unity IAP. It registers every product id as consumable and starts purchases by id. In
 * ProcessPurchase it grants gems or offer contents, logs payment analytics, raises the purchase
 * level, saves, and reports to onPurchaseResult. The store controller lives in static fields, so
 * it outlives this component, and Start initializes only when none exists. Purchases made before
 * OnInitialized arrives are only logged as failures.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static and set only in OnInitialized. Both references must be non-null for IsInitialized to
    /// pass.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static InAppManager Instance;
    [Serializable]
    public struct ProductStruct
    {
        public string productName;
        public int gemValue;
    }

    //InApps
    public ProductStruct offerStarter;
    public ProductStruct offerWeekly;

    //gem bundles
    public ProductStruct[] products;
    public static string productDNABank = "goe_break_dna_bank";
    public static string productGem1 = "goe_gem_bundle_1";
    public static string productGem2 = "goe_gem_bundle_2";
    public static string productGem3 = "goe_gem_bundle_3";
    public static string productGem4 = "goe_gem_bundle_4";
    public static string productLimitedOffer_1500 = "goe_gem_offer_1500";

    /// <summary>
    /// Percent bonus per purchase level, read at index purchaseLevel - 1, so purchaseLevel must be
    /// 1 to 3 when gems are granted.
    /// </summary>
    public float[] purchaseLevelMult = new float[] { 10.0f, 25.0f, 50.0f };

    //Action which fires on purchase
    public delegate void OnPurchaseResult(string productId, bool success, int gemsCount);
    /// <summary>
    /// Raised at the end of ProcessPurchase and from OnPurchaseFailed, with the product id, the
    /// gemsAdded flag and the base gem count.
    /// </summary>
    public OnPurchaseResult onPurchaseResult;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // A controller left by an earlier instance is reused, so initialization is not repeated.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(offerStarter.productName, ProductType.Consumable);
        builder.AddProduct(offerWeekly.productName, ProductType.Consumable);
        builder.AddProduct(productDNABank, ProductType.Consumable);
        builder.AddProduct(productGem1, ProductType.Consumable);
        builder.AddProduct(productGem2, ProductType.Consumable);
        builder.AddProduct(productGem3, ProductType.Consumable);
        builder.AddProduct(productGem4, ProductType.Consumable);
        builder.AddProduct(productLimitedOffer_1500, ProductType.Consumable);

        for (int i = 0; i < products.Length; i++)
        {
            builder.AddProduct(products[i].productName, ProductType.Consumable);
        }

        // Initialization is asynchronous, and its result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //gem bundles
    public void BuyGemBundle(int bundleId)
    {
        // bundleId indexes products directly, so a value outside the array throws.
        BuyProductID(products[bundleId].productName);
    }

    //PopUp offers
    public void BuyOfferStarter()
    {
        BuyProductID(offerStarter.productName);
    }

    public void BuyOfferWeekly()
    {
        BuyProductID(offerWeekly.productName);
    }

    public void BuyDNABank()
    {
        BuyProductID(productDNABank);
    }

    public void BuyLimitedOffer1500()
    {
        BuyProductID(productLimitedOffer_1500);
    }

    public void BuyGemBundle1()
    {
        BuyProductID(productGem1);
    }

    public void BuyGemBundle2()
    {
        BuyProductID(productGem2);
    }

    public void BuyGemBundle3()
    {
        BuyProductID(productGem3);
    }

    public void BuyGemBundle4()
    {
        BuyProductID(productGem4);
    }

    public string GetProductLocalizedPriceString(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null)
            {
                // Produces text such as "4.99 USD", or an empty string when the store isn't ready
                // or the id is unknown.
                return string.Format("{0} {1}", product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
            }
        }
        return string.Empty;
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The outcome comes back later through ProcessPurchase or OnPurchaseFailed.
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

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logged; the static controller stays null, so later buys and price lookups fail
        // softly.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool gemsAdded = false;
        bool specialOffer = false;
        int gemsCount = 0;

        // This loop is separate from the else-if chain below. gemsCount taken from products stays
        // unless a branch below also matches the same id.
        for (int i = 0; i < products.Length; i++)
        {
            if (String.Equals(args.purchasedProduct.definition.id, products[i].productName, StringComparison.Ordinal))
            {
                AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

                gemsCount = products[i].gemValue;
                gemsAdded = true;
            }
        }

        if (String.Equals(args.purchasedProduct.definition.id, offerStarter.productName, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            gemsCount = offerStarter.gemValue;
            gemsAdded = true;
            specialOffer = true;
            // The starter offer spawns two creatures at evoMaxLevel in the science branch, marks
            // the offer claimed and hides its popup.
            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, BranchType.science);
            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, BranchType.science);
            PersistentDataManager.Instance.offerData.starterOfferClaimed = true;
            GameController.instance._uiIngame.uiStarterOffer.SetActive(false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, offerWeekly.productName, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            gemsCount = offerWeekly.gemValue;
            gemsAdded = true;

            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, PersistentDataManager.Instance.currentBranch);
            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, PersistentDataManager.Instance.currentBranch);
            GameController.instance.SpawnCreatureAtRandomPos(PersistentDataManager.Instance.evoMaxLevel, -1, PersistentDataManager.Instance.currentBranch);
            // A negative cooldown is first raised to 0, so the purchase always leaves a full 86400
            // seconds. For example, -500 becomes 0 and then 86400.
            if (GameController.instance._dataManager.boostX2Cooldown < 0)
            {
                GameController.instance._dataManager.boostX2Cooldown = 0;
            }
            GameController.instance._dataManager.boostX2Cooldown += 60 * 60 * 24;
            GameController.instance._uiIngame.uiBoostX2.SetActive(true);
            GameController.instance._uiIngame.RefreshCoinsPSValue();
            PersistentDataManager.Instance.offerData.weeklyOfferClaimed = true;
            OffersManager.instance.weeklyOfferButton.SetActive(false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productDNABank, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            // The DNA bank grants the stored dnaBankValue with no multiplier, empties the bank,
            // raises the level and saves here. gemsAdded stays false, so the shared grant block is
            // skipped and subscribers get false with 0.
            GameController.instance.AddGemsPurchased(GameController.instance._dataManager.dnaBankValue);
            GameController.instance._dataManager.dnaBankValue = 0;
            AddToPurchaseLevel();
            PersistentDataManager.Instance.Save();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productGem1, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            // The fixed bundles use these hard-coded counts, not gemValue from products.
            gemsCount = 100;
            gemsAdded = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productGem2, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            gemsCount = 500;
            gemsAdded = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productGem3, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            gemsCount = 1200;
            gemsAdded = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productGem4, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            gemsCount = 3000;
            gemsAdded = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productLimitedOffer_1500, StringComparison.Ordinal))
        {
            AnalyticsManager.Log.Payment(args.purchasedProduct.definition.id, (float)args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

            gemsCount = 1500;
            gemsAdded = true;
        }

        if (gemsAdded && gemsCount != 0)
        {
            // For example, 1200 gems at purchaseLevel 3 read 50, giving 1200 × 1.5 = 1800.
            float finalGemsCount = gemsCount * (1.0f + (purchaseLevelMult[GameController.instance._dataManager.purchaseLevel - 1] / 100.0f));
            // Only the starter offer sets specialOffer, so it gets the base count and leaves the
            // level alone. The weekly offer still gets the bonus and raises the level.
            if (specialOffer)
            {
                finalGemsCount = gemsCount;
            }
            GameController.instance.AddGemsPurchased(finalGemsCount);
            if (!specialOffer)
            {
                AddToPurchaseLevel();
            }
            PersistentDataManager.Instance.Save();
        }

        if (onPurchaseResult != null)
        {
            onPurchaseResult(args.purchasedProduct.definition.id, gemsAdded, gemsCount);
        }

        // Complete tells the store the consumable has been delivered, so it is not offered for
        // processing again.
        return PurchaseProcessingResult.Complete;
    }

    void AddToPurchaseLevel()
    {
        // Stops at purchaseLevelMult.Length (3), which keeps index purchaseLevel - 1 within the
        // array.
        if (GameController.instance._dataManager.purchaseLevel < purchaseLevelMult.Length)
        {
            GameController.instance._dataManager.purchaseLevel++;
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The log shows the store-specific id, while subscribers receive the generic definition
        // id.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        if (onPurchaseResult != null)
        {
            onPurchaseResult(product.definition.id, false, 0);
        }
    }
}
