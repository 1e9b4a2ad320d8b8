/*
 * Base for buyable items whose unlocked flag is stored in PlayerPrefs under ItemPrefsSuffix()
 * followed by id. Purchase deducts the price when affordable.
 */
using UnityEngine;

public abstract class ItemInfo : MonoBehaviour {

	public string id;
	public int price;
	public bool isUnlocked;	
	
	public virtual void Init()
	{
		if (isUnlocked)
		{
			return;
		}
		
		// A stored 1 means bought; any other value leaves the item locked.
		int value = PlayerPrefs.GetInt(ItemPrefsSuffix() + id, 0);
		isUnlocked = value == 1;
	}
	
	public bool Purchase()
	{
		int money = PrefsHelper.GetMoney();
		
		// A price equal to the money is allowed and leaves 0.
		if (price > money)
		{
			return false;
		}
		
		PlayerPrefs.SetInt(ItemPrefsSuffix() + id, 1);
		
		PrefsHelper.SetMoney(money - price);
		
		isUnlocked = true;
		
		return true;
	}
	
	public abstract string ItemPrefsSuffix();
}
