using UnityEngine;
using System.Collections;
using Store;

/// <summary>
/// In-app products. Purchases go to the app store; what was bought is counted in PlayerPrefs.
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

	public int getProductQuantity(PIDEnum pidEnum)
	{
		return PlayerPrefs.GetInt("product_" + pidEnum, 0);
	}

	/// <summary>
	/// Whether the product, or unlock-all, was bought.
	/// </summary>
	public bool owns(PIDEnum pidEnum)
	{
		return getProductQuantity(pidEnum) > 0 || getProductQuantity(PIDEnum.unlockAll) > 0;
	}

	void addProduct(PIDEnum pidEnum)
	{
		PlayerPrefs.SetInt("product_" + pidEnum, getProductQuantity(pidEnum) + 1);
		PlayerPrefs.Save();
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
			addProduct(pidEnum);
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
	/// Gives back every product the store says was bought before and is not counted here.
	/// </summary>
	public void restoreProducts()
	{
		foreach (string productId in AppStore.Restore())
		{
			PIDEnum pidEnum = (PIDEnum)System.Enum.Parse(typeof(PIDEnum), productId);
			if (getProductQuantity(pidEnum) == 0)
			{
				addProduct(pidEnum);
				if (productPurchasedEvent != null)
				{
					productPurchasedEvent(pidEnum);
				}
			}
		}
	}
}
