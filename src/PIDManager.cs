using UnityEngine;
using System.Collections;
using Store;

/// <summary>
/// In-app products. Purchases go to the app store, and what is owned is asked of the store each time.
/// </summary>
public class PIDManager : MonoBehaviour
{
	public enum PIDEnum
	{
		characterPack,
		levelPack,
		unlimitedRounds,
		unlockAll,
		moreRounds
	}

	public delegate void productPurchasedDelegate(PIDEnum pidEnum);
	public static event productPurchasedDelegate productPurchasedEvent;
	public delegate void productPurchaseFailedDelegate();
	public static event productPurchaseFailedDelegate productPurchaseFailed;

	/// <summary>
	/// True from a purchase request until the store answers; the loading screen shows meanwhile.
	/// </summary>
	public bool purchasing { get; private set; }

	public bool onTrial
	{
		get { return AppStore.OnTrial; }
	}

	/// <summary>
	/// 1 while the store holds an active licence for the durable product, else 0; the consumable
	/// more-rounds product is never held.
	/// </summary>
	public int getProductQuantity(PIDEnum pidEnum)
	{
		return pidEnum != PIDEnum.moreRounds && AppStore.IsLicensed(pidEnum.ToString()) ? 1 : 0;
	}

	/// <summary>
	/// Whether the product, or unlock-all, was bought.
	/// </summary>
	public bool owns(PIDEnum pidEnum)
	{
		return getProductQuantity(pidEnum) > 0 || getProductQuantity(PIDEnum.unlockAll) > 0;
	}

	public void purchaseProduct(PIDEnum pidEnum)
	{
		if (purchasing)
		{
			return;
		}
		if (LoadingUI.instance != null)
		{
			LoadingUI.instance.loadingUIState = LoadingUI.LoadingUIState.loading;
		}
		purchasing = true;
		StartCoroutine(waitForStore(pidEnum));
	}

	IEnumerator waitForStore(PIDEnum pidEnum)
	{
		// The store answers on a later frame, as the real one does.
		yield return null;
		bool paid = AppStore.Purchase(pidEnum.ToString());
		purchasing = false;
		if (LoadingUI.instance != null)
		{
			LoadingUI.instance.loadingUIState = LoadingUI.LoadingUIState.off;
		}
		if (paid)
		{
			if (productPurchasedEvent != null)
			{
				productPurchasedEvent(pidEnum);
			}
		}
		else if (productPurchaseFailed != null)
		{
			productPurchaseFailed();
		}
	}

	/// <summary>
	/// Announces every product the store says was bought before.
	/// </summary>
	public void restoreProducts()
	{
		foreach (string productId in AppStore.Restore())
		{
			if (productPurchasedEvent != null)
			{
				productPurchasedEvent((PIDEnum)System.Enum.Parse(typeof(PIDEnum), productId));
			}
		}
	}
}
