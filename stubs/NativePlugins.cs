// Stand-in for the VoxelBusters native plug-ins (NPBinding): a store that answers unpaid, local notifications and alert dialogs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
	public static readonly Billing Billing = new Billing();
	public static readonly NotificationService NotificationService = new NotificationService();
	public static readonly VoxelBusters.NativePlugins.UI UI = new VoxelBusters.NativePlugins.UI();
}

namespace VoxelBusters.NativePlugins
{
	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }
	public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS }

	[Flags]
	public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

	public class BillingProduct
	{
		public string ProductIdentifier;
		public float Price;
		public string LocalizedPrice;
	}

	public class BillingTransaction
	{
		public string ProductIdentifier;
		public eBillingTransactionState TransactionState;
		public eBillingTransactionVerificationState VerificationState;
		public DateTime TransactionDateUTC;
		public DateTime TransactionDateLocal;
		public string TransactionIdentifier;
		public string TransactionReceipt;
		public string Error;

		public BillingTransaction(string id, eBillingTransactionState state, string error)
		{
			ProductIdentifier = id;
			TransactionState = state;
			VerificationState = error == null ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.NOT_CHECKED;
			TransactionDateUTC = DateTime.UtcNow;
			TransactionDateLocal = TransactionDateUTC.ToLocalTime();
			TransactionIdentifier = Guid.NewGuid().ToString();
			Error = error;
		}
	}

	public class BillingSettings
	{
		// Read from the text asset "BillingProducts", lines id;price;localizedPrice
		public BillingProduct[] Products
		{
			get
			{
				List<BillingProduct> list = new List<BillingProduct>();
				foreach (string line in Resources.Load<TextAsset>("BillingProducts").text.Split('\n'))
				{
					string[] f = line.Trim().Split(';');
					if (f.Length == 3) list.Add(new BillingProduct { ProductIdentifier = f[0], Price = float.Parse(f[1], CultureInfo.InvariantCulture), LocalizedPrice = f[2] });
				}
				return list.ToArray();
			}
		}
	}

	public static class NPSettings
	{
		public static readonly BillingSettings Billing = new BillingSettings();
	}

	public class Billing
	{
		public static event Action<BillingProduct[], string> DidFinishProductsRequestEvent;
		public static event Action<BillingTransaction[], string> DidReceiveTransactionInfoEvent;

		private static HashSet<string> _paid = new HashSet<string>();

		// Only a test marks a product paid
		public static void SetPaidForTest(string id)
		{
			_paid.Add(id);
		}

		/// <summary>
		/// Returns the very list it was given on the next frame, while the real plug-in asks the
		/// platform store for the product data.
		/// </summary>
		public void RequestForBillingProducts(BillingProduct[] list)
		{
			Engine.NextFrame(() => { if (DidFinishProductsRequestEvent != null) DidFinishProductsRequestEvent(list, null); });
		}

		/// <summary>
		/// Any id not marked by SetPaidForTest fails on the next frame, and no store screen is
		/// shown, unlike the real plug-in, which runs the platform purchase flow.
		/// </summary>
		public void BuyProduct(string id)
		{
			BillingTransaction transaction = _paid.Contains(id)
				? new BillingTransaction(id, eBillingTransactionState.PURCHASED, null)
				: new BillingTransaction(id, eBillingTransactionState.FAILED, "Payment was not completed.");
			Answer(new BillingTransaction[] { transaction });
		}

		public void RestoreCompletedTransactions()
		{
			List<BillingTransaction> list = new List<BillingTransaction>();
			foreach (string id in _paid) list.Add(new BillingTransaction(id, eBillingTransactionState.RESTORED, null));
			Answer(list.ToArray());
		}

		public bool IsProductPurchased(string id)
		{
			return _paid.Contains(id);
		}

		private void Answer(BillingTransaction[] transactions)
		{
			Engine.NextFrame(() => { if (DidReceiveTransactionInfoEvent != null) DidReceiveTransactionInfoEvent(transactions, null); });
		}
	}

	public class CrossPlatformNotification
	{
		public class AndroidSpecificProperties
		{
			public string ContentTitle;
			public string TickerText;
			public string LargeIcon;
		}

		public string AlertBody;
		public DateTime FireDate;
		public string SoundName;
		public AndroidSpecificProperties AndroidProperties;
		public IDictionary UserInfo;
	}

	public class NotificationService
	{
		private List<CrossPlatformNotification> _scheduled = new List<CrossPlatformNotification>();
		private List<CrossPlatformNotification> _delivered = new List<CrossPlatformNotification>();
		public NotificationType registeredTypes { get; private set; }
		public List<CrossPlatformNotification> scheduledNotifications { get { Deliver(); return _scheduled; }}
		public List<CrossPlatformNotification> deliveredNotifications { get { Deliver(); return _delivered; }}

		public void RegisterNotificationTypes(NotificationType types)
		{
			registeredTypes = types;
		}

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			_scheduled.Add(notification);
			return notification.GetHashCode().ToString();
		}

		public void CancelAllLocalNotification()
		{
			Deliver();
			_scheduled.Clear();
		}

		public void ClearNotifications()
		{
			Deliver();
			_delivered.Clear();
		}

		// Notifications whose fire date has passed count as delivered
		private void Deliver()
		{
			DateTime now = DateTime.Now;
			_delivered.AddRange(_scheduled.FindAll(n => n.FireDate <= now));
			_scheduled.RemoveAll(n => n.FireDate <= now);
		}
	}

	public class UI
	{
		/// <summary>
		/// Only logs and calls back at once with the button text, whereas the real plug-in shows a
		/// native dialog and calls back when the player taps it.
		/// </summary>
		public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onCompletion)
		{
			Debug.Log("Alert: " + title + " - " + message + " [" + button + "]");
			onCompletion(button);
		}
	}
}
