/*
 * Wraps the native billing plugin for in-app purchases. It requests the product list on Start,
 * caches it for price lookups, and turns finished transactions into rewards on the User. Purchases
 * and restores show the processing overlay, and the transaction callback hides it once a batch is
 * handled. Plugin events are subscribed only while the component is enabled, and Instance points
 * to the most recently awakened object.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	public static IAPManager Instance;
	
	/// <summary>
	/// Null until a products request returns; BuyProduct and both price lookups depend on it.
	/// </summary>
	private VoxelBusters.NativePlugins.BillingProduct[] products;
	
	public System.Action OnProductsFound; 
	public System.Action OnPurchasesRestored;
	public System.Action OnTreasureMapPurchased;

	void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		GetProducts ();
	}
	
	void OnEnable ()
	{
		VoxelBusters.NativePlugins.Billing.DidFinishProductsRequestEvent += DidFinishProductsRequestEvent;
		VoxelBusters.NativePlugins.Billing.DidReceiveTransactionInfoEvent += DidReceiveTransactionInfoEvent;
	}

	void OnDisable ()
	{
		VoxelBusters.NativePlugins.Billing.DidFinishProductsRequestEvent -= DidFinishProductsRequestEvent;
		VoxelBusters.NativePlugins.Billing.DidReceiveTransactionInfoEvent -= DidReceiveTransactionInfoEvent;
	}

	void DidFinishProductsRequestEvent (VoxelBusters.NativePlugins.BillingProduct[] _regProductsList, string _error)
	{
		products = _regProductsList;
		// The list is stored even when null, so after a failed request BuyProduct only asks for
		// products again.
		if (products != null && OnProductsFound != null)
			OnProductsFound ();
	}

	void DidReceiveTransactionInfoEvent (VoxelBusters.NativePlugins.BillingTransaction[] _finishedTransactions, string _error)
	{
		if (_finishedTransactions != null) {
			foreach (VoxelBusters.NativePlugins.BillingTransaction _transaction in _finishedTransactions) {
				Debug.Log ("Product Identifier = " + _transaction.ProductIdentifier);
				Debug.Log ("Transaction State = " + _transaction.TransactionState);
				Debug.Log ("Verification State = " + _transaction.VerificationState);
				Debug.Log ("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
				Debug.Log ("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
				Debug.Log ("Transaction Identifier = " + _transaction.TransactionIdentifier);
				Debug.Log ("Transaction Receipt = " + _transaction.TransactionReceipt);
				Debug.Log ("Error = " + _transaction.Error);

				// Only SUCCESS counts as verified. For purchases, an unverified transaction shows
				// the error dialog and grants nothing.
				bool _isVerified = _transaction.VerificationState == VoxelBusters.NativePlugins.eBillingTransactionVerificationState.SUCCESS;

				if (_transaction.TransactionState == VoxelBusters.NativePlugins.eBillingTransactionState.RESTORED) {
					if (_isVerified && _transaction.ProductIdentifier == ApplicationGlobals.IAP_ID_TREASURE_MAP) {
						HandPurchaseTreasureMap ();
					}

					// Raised once per restored transaction, whatever its product or verification
					// state.
					if (OnPurchasesRestored != null) {
						OnPurchasesRestored ();
					}
				} else if (_transaction.TransactionState == VoxelBusters.NativePlugins.eBillingTransactionState.PURCHASED) {
					if (!_isVerified) {
						ShowAlertDialogWithSingleButton (_transaction.Error);
					} else if (_transaction.ProductIdentifier == ApplicationGlobals.IAP_ID_ORB_SMALL) {
						HandlePurchaseOrbs (ApplicationGlobals.ORB_PURCHASE_AMT_SMALL);
					} else if (_transaction.ProductIdentifier == ApplicationGlobals.IAP_ID_ORB_MED) {
						HandlePurchaseOrbs (ApplicationGlobals.ORB_PURCHASE_AMT_MED);
					} else if (_transaction.ProductIdentifier == ApplicationGlobals.IAP_ID_ORB_LARGE) {
						HandlePurchaseOrbs (ApplicationGlobals.ORB_PURCHASE_AMT_LARGE);
					} else if (_transaction.ProductIdentifier == ApplicationGlobals.IAP_ID_TREASURE_MAP) {
						HandPurchaseTreasureMap ();
					}
				} else if (_transaction.TransactionState == VoxelBusters.NativePlugins.eBillingTransactionState.FAILED) {
					ShowAlertDialogWithSingleButton (_transaction.Error);
				}
			}
		}

		// Runs even when the transaction list is null, so the overlay shown by BuyProduct or
		// RestoreCompletedTransactions closes whenever this event fires.
		ApplicationManager.instance.ui.processingPurchaseOverlay.Hide ();
	}

	#region Public methods

	public float GetProductPrice (string _productIdentifier)
	{
		if (products != null) {
			for (int _iter = 0; _iter < products.Length; _iter++) {
				if (products [_iter].ProductIdentifier == _productIdentifier) {
					return products [_iter].Price;
				}
			}
		}
		
		// Returns 0 both when products are not loaded and when the identifier is not found.
		return 0;
	}

	public string GetLocalizedPrice (string _productIdentifier)
	{
		if (products != null) {
			for (int _iter = 0; _iter < products.Length; _iter++) {
				// A product with a price of 0 is treated like a missing one, falling back to the
				// localized no-connection text.
				if (products [_iter].ProductIdentifier == _productIdentifier && products [_iter].Price > 0) {
					return products [_iter].LocalizedPrice;
				}
			}
		}
		
		return Lingo.localization.Get ("application_store_item_no_connection");
	}

	public void GetProducts ()
	{
		// Requests only while no product list has arrived; later calls do nothing.
		if (products == null) {
			NPBinding.Billing.RequestForBillingProducts (VoxelBusters.NativePlugins.NPSettings.Billing.Products);
		}
	}

	public void RestoreCompletedTransactions ()
	{
		ApplicationManager.instance.ui.processingPurchaseOverlay.process = ProcessingPurchaseOverlay.Process.Restore;
		ApplicationManager.instance.ui.processingPurchaseOverlay.Show ();

		// The product list is requested again together with the restore, which refreshes the
		// cached products through the request event.
		NPBinding.Billing.RequestForBillingProducts (VoxelBusters.NativePlugins.NPSettings.Billing.Products);
		NPBinding.Billing.RestoreCompletedTransactions ();
	}

	public void BuyProduct (string _productIdentifier)
	{
		// Without a product list the purchase is not attempted. The list is requested instead, and
		// the caller must buy again once it arrives.
		if (products != null) {
			NPBinding.Billing.BuyProduct (_productIdentifier);
			ApplicationManager.instance.ui.processingPurchaseOverlay.process = ProcessingPurchaseOverlay.Process.Purchase;
			ApplicationManager.instance.ui.processingPurchaseOverlay.Show ();
		} else {
			GetProducts ();
		}
	}

	public bool IsProductPurchased (string _productIdentifier)
	{
		return NPBinding.Billing.IsProductPurchased (_productIdentifier);
	}

	#endregion

	#region Private methods

	private void ShowAlertDialogWithSingleButton(string error)
	{
		NPBinding.UI.ShowAlertDialogWithSingleButton(
			Lingo.localization.Get("application_iap_error_title"),
			Lingo.localization.Get("application_iap_error_description"),
			Lingo.localization.Get("application_iap_error_button_action"),
			(_buttonPressed) => {
				
			}
		);
	}

	private void HandlePurchaseOrbs(int orbAmount)
	{
		// Saves immediately after adding, then redraws the header so the new total shows.
		User.Instance.orbs += orbAmount;
		User.Save();

		ApplicationManager.instance.ui.header.UpdateStats(true);
	}

	public void HandPurchaseTreasureMap()
	{
		// Listeners run before hasTreasureMap is set and saved, so they still see the old value on
		// the User.
		if (OnTreasureMapPurchased != null)
		{
			OnTreasureMapPurchased();
		}

		User.Instance.hasTreasureMap = true;
		User.Save();
	}
	#endregion
}
