/*
 * Sells hint packs through Unity IAP. Start closes the panel, registers each pack's productId as a
 * consumable, and labels the pack buttons. buyHints does nothing until OnInitialized has stored
 * the store controller. ProcessPurchase matches the bought product to its pack, adds its hints,
 * cancels ads for packs that remove them, reports the sale to analytics, and closes the panel if
 * it is open. bShowing is true while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;

public class IAPScript : MonoBehaviour, IStoreListener
{
	[System.Serializable]
	public class onePack
	{
		public string productId;
		public int numOfHints;
		public float price;
		public bool removesAds;
	}

	[Header("IAP UI")]
	public GameObject iapPanel;
	public GameObject iapBackButton;
	public IAPButtonScript[] iapButtons;

	[Header("Other Objects")]
	public GameObject playerMgr;
	public GameObject analyticsMgr;

	[Header("Packs")]
	public onePack[] allPacks;

	[Header("My Attributes")]
	public bool bShowing;

	private IStoreController storeController;

	// Use this for initialization
	void Start()
	{
		triggerIAPPanel(true);

		initPurchasing();

		// Only as many buttons are filled as there are both buttons and packs; any extra buttons
		// keep their text.
		for (int i = 0; i < iapButtons.Length && i < allPacks.Length; i++)
		{
			// The price uses two decimals and the invariant culture, so 0.99 shows as "0.99"
			// whatever the phone's locale.
			iapButtons[i].initMe(allPacks[i].numOfHints.ToString(), allPacks[i].price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), i);

			//only the packs that remove ads say so
			if (!allPacks[i].removesAds && iapButtons[i].removeAdText != null)
			{
				iapButtons[i].removeAdText.text = string.Empty;
			}
		}
	}

	void initPurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for (int i = 0; i < allPacks.Length; i++)
		{
			builder.AddProduct(allPacks[i].productId, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void triggerIAPPanel(bool bForceClose)
	{
		if (bForceClose)
		{
			bShowing = true;
		}

		// bShowing is read as "currently open", so this branch closes the panel. With
		// bForceClose=true it always closes, and the toggle below then leaves bShowing false.
		// Called from a closed state (bShowing false), it opens the panel to y 0 and the toggle
		// sets bShowing true.
		if (bShowing)
		{
			iapBackButton.GetComponent<Button>().interactable = false;
			iapBackButton.GetComponent<Image>().DOFade(0, 0.2f);
			iapBackButton.GetComponent<Image>().raycastTarget = false;
			// The closed position is twice the panel's height below: for the 800-high panel built
			// by the host this is -1600.
			iapPanel.GetComponent<RectTransform>().DOLocalMoveY(iapPanel.GetComponent<RectTransform>().rect.height * -2, 0.8f).SetEase(Ease.OutExpo);
		}
		else
		{
			iapBackButton.GetComponent<Button>().interactable = true;
			iapBackButton.GetComponent<Image>().raycastTarget = true;
			iapBackButton.GetComponent<Image>().DOFade(0.4f, 0.2f);
			iapPanel.GetComponent<RectTransform>().DOLocalMoveY(0, 0.8f).SetEase(Ease.OutExpo);
		}

		bShowing = !bShowing;
	}

	//called by the pack buttons of the panel
	public void buyHints(int iPackID)
	{
		if (storeController == null)
		{
			Debug.Log("IAP: store not ready");
			return;
		}
		// iPackID indexes allPacks directly, so it must lie from 0 to allPacks.Length - 1.
		storeController.InitiatePurchase(allPacks[iPackID].productId);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAP: initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		for (int i = 0; i < allPacks.Length; i++)
		{
			if (allPacks[i].productId == args.purchasedProduct.definition.id)
			{
				playerMgr.GetComponent<PlayerScript>().increaseHints(allPacks[i].numOfHints);

				if (allPacks[i].removesAds)
				{
					playerMgr.GetComponent<PlayerScript>().updateCancelAd();
				}

				analyticsMgr.GetComponent<AnalyticsScript>().reportPurchasedIAP(allPacks[i].numOfHints, allPacks[i].price);

				if (bShowing)
				{
					triggerIAPPanel(true);
				}
				break;
			}
		}
		// Complete is returned whether or not a pack matched the product id, so the store treats
		// every purchase as consumed.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("IAP: purchase of " + (product != null ? product.definition.id : "an unknown product") + " failed: " + failureReason);
	}
}
