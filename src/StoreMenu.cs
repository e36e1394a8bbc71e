using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreMenu : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so getInstance returns the most recently awakened store and null before any
	/// has awoken.
	/// </summary>
	private static StoreMenu singleInstance = null;
	public GameObject storeMenuItem;
    // The UIMenu component for this store.
    public UIMenu storeMenu;
    // A reference to the UIMenuManager.
    private UIMenuManager uiManager;
    // The UIMenu component for the store loading screen.
    public UIMenu loadingMenu;
	public Vector3 startPosition = Vector3.zero;
    // The store items to generate in this store.
    private StoreItem[] storeItems;
	// An empty gameobject whose position will be used for calculating the initial spawn position of store menu items.
	public Transform storeItemParent;
	// Whilst Generating the StoreMenuItems we use this Vector value to position each subsequent StoreMenuItem.
	public Vector3 itemSpacing = Vector3.zero;
	// The UIDragScroller component responsible for scrolling.
	public UIDragScroll scroller;
	private List<StoreMenuItem> storeItemsList;
	private List<StoreItem> categoryItems;
	public StoreItem.Category displayCategory = StoreItem.Category.Coins;
	// The TextMesh used to display how much money the player has.
	public TextMesh coinsDisplay;
	// Whether the Store itself has been initialised.
	private bool initialised = false;
	// The store item to focus upon upon opening the store.
	private StoreItem focusItem = null;
	// Whether the menu gets destroyed upon deactivation.
    private bool destroyMenuOnDeactivate = false;
    // Whether to show the loading screen.
    private bool showLoadingScreen = false;
    // Used for testing only. Causes the loading screen to always be shown.
    private bool testLoadingScreen = false;
    // Used for testing only. Causes the menu to get destroyed upon hiding.
    private bool testMenuDestroy = false;
	
	/// <summary>
	/// Runs once per initialised cycle; FreeMenu clears the flag so the next load rebuilds every
	/// item.
	/// </summary>
	private IEnumerator Initialise(bool async)
    {
        if (this.initialised == false)
        {
            // Set before the items are fetched so that a second call made during the async build
            // does not start another build.
            this.initialised = true;
            this.storeItems = Store.GetStoreItems();
			// With no store items nothing is generated, but the flag stays set, so no rebuild
			// happens until FreeMenu.
			if( storeItems != null )
			{
				categoryItems = GetCategoryItems();
				storeItemsList = new List<StoreMenuItem>(categoryItems.Count);
	            if ( async == true )
	            {
	                // Runs on the manager's object so the build keeps going even if this object's
	                // coroutines are stopped or it is inactive.
	                yield return uiManager.StartCoroutine(Generate());
	            }
	            else
	            {
	                GenerateStoreItems();
	                // The scroll limit is worked out once here, after every item exists.
	                scroller.GenerateScrollLimit();
	            }
				// A StoreItem has been registered to focus on, immediately find and shift over to the item.
				FocusOnStoreItem();
			}
        }
    }
	
	private List<StoreItem> GetCategoryItems()
	{
		List<StoreItem> tempStoreItemsList = new List<StoreItem>(storeItems.Length);
		for( int itemsIndex = 0; itemsIndex < storeItems.Length; itemsIndex++ )
		{
			// Coin items always show, and a Coins display category shows everything; otherwise
			// only matching categories are listed.
			if( storeItems[itemsIndex].category == StoreItem.Category.Coins || displayCategory == StoreItem.Category.Coins || storeItems[itemsIndex].category == displayCategory )
			{
				tempStoreItemsList.Add(storeItems[itemsIndex]);
			}
		}
		return tempStoreItemsList;
	}
	
	private IEnumerator Generate()
	{
		// The current position that store items will be generated at.
		var position = startPosition;
		
		int totalCoins = Wallet.GetCoins();
		// The coin count is shown with a fixed "r" prefix, e.g. 250 coins shows "r250".
		coinsDisplay.text = "r" + totalCoins.ToString();
		// Generate all of the store items at this stage so that we can run main loop for the purpose of updating.
		for( int i = 0; i < categoryItems.Count; i++ )
		{
			// Each item is refreshed with the coin total read once at the start, so a balance
			// change mid-build shows up only in the final update.
			GenerateStoreItem(position, categoryItems[i]).UpdateStoreItem(totalCoins);
			position += itemSpacing;
			scroller.GenerateScrollLimit();	// A restriction on the scroll distance to stop scrolling past the last storeItem.
			// Builds one item per frame to spread the instantiation cost across frames.
			yield return null;
		}
		
		// Update all the store items at once.
		UpdateStoreItems();
	}
	
	/// <summary>
    /// Transitions to this store with a loading screen.
    /// </summary>
    public void LoadMenuAsync(UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption)
    {
        uiManager.StartCoroutine(LoadMenu(stackOption, transitionOption, null));
    }

    /// <summary>
    /// Transitions to this store with a loading screen and focus on a specific store item.
    /// </summary>
    /// <param name="newFocusItem">The new store item to focus on when loading</param>
    public void LoadMenuAsync(UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption, StoreItem newFocusItem)
    {
        uiManager.StartCoroutine(LoadMenu(stackOption, transitionOption, newFocusItem));
    }
	
    /// <summary>
    /// Transitions to the targeted store with the loading screen and focus on a specific store item.
    /// </summary>
    public static void LoadMenuAsyncStatic(UIMenu menu, UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption)
    {
        LoadMenuAsyncStatic(menu, stackOption, transitionOption, null);
    }
    
    /// <summary>
    /// Transitions to the targeted store with the loading screen and focus on a specific store item.
    /// </summary>
    /// <param name="newFocusItem">The new store item to focus on when loading.</param>
    public static void LoadMenuAsyncStatic(UIMenu menu, UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption, StoreItem newFocusItem)
    {
        // The lookup is by menu name, so the passed menu may differ from the registered instance
        // that is actually used.
        UIMenu uiMenu = UIMenuManager.GetInstance().GetMenu(menu.name);
        if (uiMenu != null)
        {
            var store = uiMenu.GetComponent<StoreMenu>();
            if (store != null)
            {
                store.LoadMenuAsync(stackOption, transitionOption, newFocusItem);
            }
        }
    }
    
    // Transitions to this store and updates the items inside it, with the option to show a loading screen at the start.
    private IEnumerator LoadMenu(UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption, StoreItem newFocusItem)
    {
        // The loading screen appears only on the first load while uninitialised, and only when the
        // test flags enable it.
        if (initialised == false && showLoadingScreen == true)
        {
            float delay = this.uiManager.TransitionToMenu(loadingMenu, UIMenuManager.TransitionType.Forward, stackOption, transitionOption);
            // Waits out the transition delay in real time, so the wait is unaffected by time
            // scale.
            while (delay > 0.0f)
            {
                delay -= DeltaRealtime.deltaRealtimeCapped;
                yield return null;
            }
			
			Store.RequestOnlineProductInformationIfNeeded();
			// Waits for the full async build before the store items are refreshed and shown.
			yield return StartCoroutine(this.Initialise(true));
			UpdateStoreItemsInternal();			

            // Pops the loading menu off the stack as the store replaces it.
            this.uiManager.TransitionToMenu(storeMenu, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Pop);
        }
        else
        {
			UpdateStoreItems(); // UpdateStoreItems must be called before the TransitionToMenu call as other scripts require an up-to-date the store before the TransitionToMenu
			uiManager.TransitionToMenu(this.storeMenu, UIMenuManager.TransitionType.Forward, stackOption, transitionOption); 
        }
        
        // It receives a new item to focus on, update the focus item and find and shift over to the new store item.
        if (newFocusItem != null)
        {
            focusItem = newFocusItem;
            // Focus happens after the transition, so the scroller is positioned on the visible
            // store.
            FocusOnStoreItem();
        }
    }
	
	 /// <summary>
    /// Focus the store on a specific item.
    /// </summary>
    /// <param name="item">The store item to focus on.</param>
    public void SetFocusOnItem(StoreItem item)
    {
        focusItem = item;
        FocusOnStoreItem();
    }
	
	
	 // Find the correct store item to focus on and scroll it into its correct place.
    // Should be ran after initialisation has completed.
    private void FocusOnStoreItem()
    {
		 // There is a new item to focus on.
        if (focusItem != null)
        {
            // Get all the store items.
            StoreMenuItem[] storeMenuItems = scroller.GetComponentsInChildren<StoreMenuItem>(true);
            // Includes inactive children, so items that are hidden can still be found.
            for (int i = 0; i < storeMenuItems.Length; i++)
            {
                // Found the item to focus on.
                if (storeMenuItems[i].StoreItem == focusItem)
                {
                    // Shift the scroller to show the item.
                    scroller.SetScrollerPosition( -(storeMenuItems[i].positionNode.transform.localPosition - startPosition) , false );
                    // Cleared once used, so a later initialise does not scroll back to it.
                    focusItem = null;
					break;
                }
            }
        }
    }
	
	
	 /// <summary>
    /// Get the StoreMenuItem that uses a specific StoreItem.
    /// </summary>
    ///
    /// <returns>
    /// The StoreMenuItem with the targeted StoreItem.
    /// </returns>
    ///
    /// <param name="item">
    /// The StoreItem that the targeted StoreMenuItem has.
    /// </param>
    public StoreMenuItem GetStoreMenuItemByStoreItem(StoreItem item)
    {
        // Get all the store items.
        StoreMenuItem[] storeMenuItems = scroller.GetComponentsInChildren<StoreMenuItem>(true);
        for (int i = 0; i < storeMenuItems.Length; i++)
        {
            // Found the targeted item.
            if (storeMenuItems[i].StoreItem == item)
            {
                return storeMenuItems[i];
            }
        }

        return null;
    }
	
	/// <summary>
	/// Synchronous build: every item at once, with the icons then loaded one per frame.
	/// </summary>
	private void GenerateStoreItems()
	{
		var position = startPosition;
		for( int i = 0; i < categoryItems.Count; i++ )
		{
			GenerateStoreItem(position, categoryItems[i]);
			position += itemSpacing;
		}
		UpdateStoreItems();
		
		// load icons afterwards to ensure prices are up to date
		uiManager.StartCoroutine(LoadIcons());
	}
	
	private IEnumerator LoadIcons()
	{
		if (storeItemsList != null)
        {
            for (int i = 0; i < storeItemsList.Count; i++)
            {
                storeItemsList[i].LoadIcon();
        
                yield return null;
            }
        }
	}
	
	// Generate a single StoreMenuItem.
    ///
    /// <param name="localPosition">
    /// The local position within the StoreMenuItem that the new StoreMenuItem will be generated at.
    /// </param>
    ///
    /// <param name="storeItem">
    /// The StoreItem for the new StoreMenuItem.
    /// </param>
    private StoreMenuItem GenerateStoreItem(Vector3 localPosition, StoreItem storeItem)
    {
        // Spawned at the parent's pose; the final spot comes from the item's positionNode local
        // position.
        GameObject newStoreItem = Instantiate(this.storeMenuItem, storeItemParent.position, storeItemParent.rotation) as GameObject;
        newStoreItem.transform.parent = storeItemParent;
        StoreMenuItem smi = newStoreItem.GetComponent<StoreMenuItem>();
        smi.Initialise(this, storeItem, localPosition);
		storeItemsList.Add(smi);
		return smi;
    }
	
	/// <summary>
    /// Update the visuals of all store items within this store.
    /// </summary>
    public void UpdateStoreItems()
    {
        Store.RequestOnlineProductInformationIfNeeded();
        UpdateStoreItemsInternal();
    }
	
	// Update the visuals of all store items within this store.
    private void UpdateStoreItemsInternal()
    {
		// Every update can start initialisation, which does nothing once the flag is set; this is
		// how the first update builds the store.
		uiManager.StartCoroutine(Initialise(true));
		
        // Items are still being built or none exist, so there is nothing to refresh yet.
        if (storeItemsList == null || storeItemsList.Count == 0)
        {
            return;
        }
        
        // Update each item individually.
        int totalCoins = Wallet.GetCoins();
		coinsDisplay.text = "r" + totalCoins.ToString();
        for (int i = 0; i < storeItemsList.Count; i++)
        {			
			storeItemsList[i].UpdateStoreItem(totalCoins);
        }
    }
	
	/// <summary>
    /// Callback from the IOS Store when the vendor store items are returned.
    /// </summary>
    public void OnVendorStoreItemDataReceived()
    {
        // Ignores callbacks that arrive before the store is built.
        if (this.initialised == true)
        {
            this.UpdateStoreItemsInternal();
        }
    }
    
    /// <summary>
    /// Callback from the store when the platform store has loaded the store items.
    /// </summary>
    public void OnStoreDataLoaded()
    {
        if (this.initialised == true)
        {
            this.UpdateStoreItems();
        }
    }
	
	/// <summary>
    /// Get the store's instance.
    /// </summary>
    ///
    /// <returns>
    /// The store's instance.
    /// </returns>
    public static StoreMenu getInstance()
    {
        return singleInstance;
    }

    /// <summary>
    /// Called on game startup.
    /// </summary>
    private void Awake()
    {
        singleInstance = this;
        uiManager = UIMenuManager.GetInstance();
        this.destroyMenuOnDeactivate = this.testMenuDestroy;
        this.showLoadingScreen = (destroyMenuOnDeactivate || testLoadingScreen);

        // Register events for when the Platform store loads and vendor store items are received.
        Store.onStoreDataLoaded += OnStoreDataLoaded;
        Store.onVendorStoreItemDataReceived += OnVendorStoreItemDataReceived;
    }

    /// <summary>
    /// Called on destroying the store
    /// </summary>
    private void OnDestroy()
    {
        // Unregister the store callbacks
        Store.onStoreDataLoaded -= OnStoreDataLoaded;
        Store.onVendorStoreItemDataReceived -= OnVendorStoreItemDataReceived;
    }

    /// <summary>
    /// Destroy the store menu if needed.
    /// </summary>
    public void DeactivateMenu()
    {
        if (this.destroyMenuOnDeactivate == true)
        {
            FreeMenu();
        }
    }

    /// <summary>
    /// Destroy all the store menu items
    /// </summary>
    public void FreeMenu()
    {
        //Stop any currently running coroutine
        uiManager.StopAllCoroutines();

        initialised = false;
		
		// Nothing to free when the store was never built or its fetch returned no items.
		if (storeItemsList == null)
			return;
		for (int i = 0; i < storeItemsList.Count; i++)
        {
            // Unparented first so that child lookups made later in the same frame no longer find
            // the object.
            storeItemsList[i].transform.parent = null;
            DestroyImmediate(storeItemsList[i].gameObject);
        }
		
        storeItemsList.Clear();
    }
}
