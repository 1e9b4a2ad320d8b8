/*
 * Runs a shop screen over the children of itemsHolder, showing one at a time with wrap-around next
 * and previous. It shows that item's price and its lock or buy controls. ShowCurrentItem reloads
 * the item's unlocked flag and then calls both OnItemSelected hooks for subclasses. Purchases go
 * through ItemInfo.Purchase, and the result appears in a dialog. Escape closes that dialog, or
 * goes back a scene unless loading is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public abstract class ItemSelectController : MonoBehaviour {

    /// <summary>
    /// Test flags run before items are read. DeleteAll wipes every saved preference, including
    /// money and unlocks.
    /// </summary>
    public bool testClearMoney;
    public bool testAddMoney;

    /*
     * The hierarchical container holding items, 
     * could be adjusted in Unity editor
     * Child 0 is always the one selected by default
     */
    public Transform itemsHolder;

    /*
     * Stored list of items
     */
    private GameObject[] items;
    
    public Text lblCost;
    public Text lblMoney;
    public Text lblPurchaseMessage;

    public GameObject imgLockpad;
    public GameObject btnBuy;
    public GameObject btnNext;
    public GameObject dialogPurchase;
    public GameObject dialogLoading;

    private int selectedItemIndex;

    private ItemInfo selectedItem;
    
    void Start()
    {
		if (testClearMoney)
		{
			PlayerPrefs.DeleteAll();			
		}
		
		if (testAddMoney)
		{
			PrefsHelper.AddMoney(10000);
		}
		
		dialogLoading.SetActive(false);
        dialogPurchase.SetActive(false);

        GetItems();

        // Initial index is on zero
        selectedItemIndex = 0;
        ShowCurrentItem();

        // Update label of money
        UpdateMoneyLabel();
    }

    // Save list of items
    private void GetItems()
    {
        // Children are cached once in Start, so later additions to itemsHolder are not seen.
        items = new GameObject[itemsHolder.childCount];

        for (int i = 0; i < itemsHolder.childCount; i++)
        {
            items[i] = itemsHolder.GetChild(i).gameObject;
        }
    }

    // Handle NEXT arrow press
    public void OnNextItemClicked()
    {
        // Start loop if current index is equal to a number of items
        selectedItemIndex = (selectedItemIndex + 1) % items.Length;

        HideAllItems();
        ShowCurrentItem();
    }

    // Handle PREVIOUS arrow press
    public void OnPreviousItemClicked()
    {
        // Start opposite loop
        selectedItemIndex = selectedItemIndex - 1 == -1 ? items.Length : selectedItemIndex;

        // Example with 4 items: from index 0 the line above sets 4 and this gives 3; from index 2
        // it gives 1.
        selectedItemIndex = (selectedItemIndex - 1) % items.Length;

        HideAllItems();
        ShowCurrentItem();
    }

    protected void ShowCurrentItem()
    {
        selectedItem = items[selectedItemIndex].GetComponent<ItemInfo>();
		
		// Init rereads the saved flag each time an item is shown, so purchases made earlier are
		// reflected.
		selectedItem.Init();
		
		lblCost.text = "Cost: " + selectedItem.price;

		if (selectedItem.isUnlocked)
		{
			imgLockpad.SetActive(false);
			btnBuy.SetActive(false);
			btnNext.SetActive(true);
		}
		else
		{
            imgLockpad.SetActive(true);
            btnBuy.SetActive(true);
            btnNext.SetActive(false);
		}

        items[selectedItemIndex].SetActive(true);

        // The bool hook runs before the index hook.
        OnItemSelected(selectedItem.isUnlocked);
        OnItemSelected(selectedItemIndex);
    }

	public virtual void OnItemSelected(bool isUnlocked) 
	{
		
	}

    private void HideAllItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(false);
        }
    }

    public abstract void OnItemSelected(int itemIndex);

	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape does nothing while a scene load is pending.
			if (dialogLoading.activeSelf)
			{
				return;
			}
			
			if (dialogPurchase.activeSelf)
			{
				OnOkClicked();
			}
			else
			{
				OnBackClicked();	
			}
		}		
	}
	
	public void OnOkClicked()
	{
		dialogPurchase.SetActive(false);
	}
	
    public void OnBuyClicked()
    {
        PurchaseItem();        
    }

	public virtual void OnNextClicked()
	{
		LoadNextLevel(2);
	}
	
	public void OnBackClicked()
	{
		// Goes to the scene just before this one in build order.
		Application.LoadLevel(Application.loadedLevel - 1);		
	}

    public void PurchaseItem()
    {
        ItemInfo selectedItem = items[selectedItemIndex].GetComponent<ItemInfo>();

        // On failure nothing is saved or deducted. The dialog opens in both cases.
        bool isSuccess = selectedItem.Purchase();

        if (isSuccess)
        {
            UpdateMoneyLabel();
            imgLockpad.SetActive(false);

            lblPurchaseMessage.text = PurchaseSuccessMessage();
            
            btnBuy.SetActive(false);
            btnNext.SetActive(true);
        }
        else
        {
            imgLockpad.SetActive(true);
            lblPurchaseMessage.text = PurchaseFailedMessage();
        }

        dialogPurchase.SetActive(true);
    }

    public void UpdateMoneyLabel()
    {
        lblMoney.text = "$" + PrefsHelper.GetMoney();
    }

    public void LoadNextLevel(int which)
    {
		dialogLoading.gameObject.SetActive(true);
		StartCoroutine(LoadLevelDelayed(which));
    }
	
	IEnumerator LoadLevelDelayed(int which)
	{
		// The half-second delay lets the loading dialog appear before the scene loads.
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(which);
	}

    public ItemInfo GetSelectedItemInfo()
    {
        return selectedItem;
    }

    public abstract string PurchaseSuccessMessage();

    public abstract string PurchaseFailedMessage();
}
