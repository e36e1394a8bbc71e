using UnityEngine;

/// <summary>
/// A single store entry: shows the item's price, ownership and equip state, and runs the
/// confirm-before-buy flow.
/// </summary>
public class StoreMenuItem : MonoBehaviour
{
    // the number of frames that the buy button is enabled for
    // two second mimimum time + this threshold to minimise the chances of the user missing it by pressing towards the very end of the frame
    const int frameCountThreshold = 2;

    /// <summary>
    /// The TextMesh that displays the StoreMenuItem heading.
    /// </summary>
    public TextMesh heading;

    /// <summary>
    /// The TextMesh that displays the description of what the StoreMenuItem does.
    /// </summary>
    public TextMesh description;

    /// <summary>
    /// The Text Mesh that displays the purchase cost of the item as a rank value
    /// </summary>
    public TextMesh costText;
	
	/// <summary>
    /// The Sprite that has the word "Buy" on it, to be turned on and off when it is created
    /// </summary>
	public GameObject buyText;

    /// <summary>
    /// The TextMesh that displays the purchase cost of the item in app store terms.
    /// </summary>
    public TextMesh appStoreCostText;

    /// <summary>
    /// The Material that will be used to display the coin texture when the StoreMenuItem
    /// can be afforded.
    /// </summary>
    public Material canAffordMaterial;

    /// <summary>
    /// The Material that will be used to display the coin texture when the StoreMenuItem
    /// can't be afforded.
    /// </summary>
    public Material cantAffordMaterial;

    public Material equippedMaterial;
	
	/// <summary>
    /// The StoreMenuItem will write the number of consumables that are owned to this TextMesh.
    /// </summary>
	public TextMesh quantityDisplay;

    /// <summary>
    /// The Renderer that will display the icon for the StoreMenuItem.
    /// </summary>
    public Renderer icon;

    /// <summary>
    /// The Transform that will be positioned at local 0 when the store begins spawning all the store items
    /// that are on the currently active sub-category.
    /// </summary>
    public Transform positionNode;

    /// <summary>
    /// The renderer of the object representing the tick to see if the item in the store has been purchased.
    /// </summary>
    public Renderer purchasedIcon;

    /// <summary>
    /// A UIElement to enable and disable the store menu  item through its event callbacks.
    /// </summary>
    public UIElement uiElement;

    /// <summary>
    /// The animation to show the confirm and cancel buttons.
    /// </summary>
    public SlideOnOff confirmOnOff;

    /// <summary>
    /// The renderers to turn on and off separately to the main store menu item information.
    /// </summary>
    public Renderer[] confirmRenderers;

    public GameObject promotOff;
    public Renderer promotOffIcon;
    public Texture promotOff9;
    public Texture promotOff8;

    private StoreItem storeItem;
    private StoreMenu store;

    /// <summary>
    /// The #RANK token is not replaced anywhere here; SetDescriptionText builds its own text.
    /// </summary>
    private string lockedDescriptionText = "在#RANK军衔等级解锁，加油!";

    public string rankLockedPrefixText = "马上解锁!";

    private float maxTextWidth;

    /// <summary>
    /// Shared across all items: the last pressed item, and the single item whose confirm buttons
    /// are showing.
    /// </summary>
    public static StoreMenuItem currentMenuItem = null;
    private static StoreMenuItem currentConfirmItem = null;

    /// <summary>
    /// Counts consecutive frames with input while this item's confirm is showing.
    /// </summary>
    private int inputFrameCount = 0;

    // The StoreMenuItem's reference to its store item.
    public StoreItem StoreItem
    {
        get
        {
            return storeItem;
        }
    }

    /// <summary>
    /// Called on game startup.
    /// </summary>
    private void Awake()
    {
        // Taken from the description's starting layout, so it must run before the text is changed.
        maxTextWidth = TextBoundsHelper.GetTextMeshWidth(description);
    }

    /// <summary>
    /// Initialises the StoreMenuItem.
    /// </summary>
    ///
    /// <param name="parentStore">
    /// A reference to the store that the item belongs in.
    /// </param>
    ///
    /// <param name="newStoreItem">
    /// The StoreItem that the StoreMenuItem uses.
    /// </param>
    ///
    /// <param name="localPosition">
    /// The position for the StoreMenuItem to have in the store menu.
    /// </param>
    public void Initialise(StoreMenu parentStore, StoreItem newStoreItem, Vector3 localPosition)
    {
        this.name = "StoreMenuItem " + newStoreItem.name;
        storeItem = newStoreItem;
        store = parentStore;
        positionNode.localPosition = localPosition;
		
		// A multi-pack consumable shows its count, e.g. quantity 5 gives the heading "5 X "
		// followed by the title.
		if(storeItem.purchaseType == StoreItem.PurchaseType.Consumable && storeItem.purchaseQuantity > 1)
		{
			heading.text = storeItem.purchaseQuantity.ToString() + " X " + storeItem.displayTitle;
		}
		else
        {
            heading.text = storeItem.displayTitle;
        }

        SetDescriptionText();

        LoadIcon();

		if( newStoreItem.category == StoreItem.Category.Coins )
		{
			// Only these three coin packs show the promotion badge; coins_4 and coins_5 share the
			// same texture.
			if( newStoreItem.storeItemID == "coins_3" )
			{
				promotOff.SetActive(true);
				MeshRenderer renderer = promotOff.GetComponentInChildren<MeshRenderer>();
				renderer.material.SetTexture("_MainTex", promotOff9);
			}
			else 
			if( newStoreItem.storeItemID == "coins_4" )
			{
				promotOff.SetActive(true);
				MeshRenderer renderer = promotOff.GetComponentInChildren<MeshRenderer>();
				renderer.material.SetTexture("_MainTex", promotOff8);
			}
			else
			if( newStoreItem.storeItemID == "coins_5" )
			{
				promotOff.SetActive(true);
				MeshRenderer renderer = promotOff.GetComponentInChildren<MeshRenderer>();
				renderer.material.SetTexture("_MainTex", promotOff8);
			}
			else
			{
				promotOff.SetActive(false);
			}
		}
		else
		{
			promotOff.SetActive(false);
		}

        purchasedIcon.enabled = false;
    }

    public void LoadIcon()
    {
        icon.material.SetTexture("_MainTex", storeItem.Icon);
    }

	private void SetDescriptionText()
    {
        if (storeItem.rankLocked && !storeItem.GetOwned())
        {
            int playersRank = RankManager.GetCurrentRank();
            // rankDifference is computed but not used in the text.
            int rankDifference = storeItem.unlockRanking - 1 - playersRank;

            string text = "在" + storeItem.unlockRanking.ToString() + "军衔等级才能解锁,加油!";

            description.text = TextBoundsHelper.GetTextInBounds(description, text, maxTextWidth);
        }
        else
        {
		    // Unlike the rank-locked branch, the description is kept to two lines.
		    description.text = TextBoundsHelper.GetTextInBounds(description, storeItem.description, maxTextWidth, 2);
		}
    }

    /// <summary>
    /// Update the StoreMenuItem.
    /// </summary>
    ///
    /// <param name="totalCoins">
    /// The total amount of coins that the player has.
    /// </param>
    public void UpdateStoreItem(int totalCoins)
    {
        // Allow the store item a chance to update its quantity for the consumables from the profile
        storeItem.SendMessage("OnUpdateStoreItem", SendMessageOptions.DontRequireReceiver);

        bool itemPurchased = false;
        bool enableItem = true;
        int amountOwned = storeItem.GetQuantity();
        bool prerequisitesMet = storeItem.ArePrerequisitesMet();

        SetDescriptionText();
		
		buyText.SetActive(true);
        
        // Owned and equipment items count as purchased once at least one is owned.
        if (storeItem.purchaseType == StoreItem.PurchaseType.Equipment || storeItem.purchaseType == StoreItem.PurchaseType.Owned)
        {
            if (amountOwned > 0)
            {
                itemPurchased = true;

                // Display the purchased icon to indicate that the player has already purchased the item.
                purchasedIcon.enabled = true;

                // An open confirm on an item that is now owned is closed.
                if(currentConfirmItem == this)
                {
                    HideCurrentConfirm();
                }

                // An owned item with no equipment has nothing left to do, so it becomes
                // non-interactive.
                if (storeItem.equipment == null)
                {
                    enableItem = false;
                }
            }
            else
            {
                // Don't display the purchased icon.
                purchasedIcon.enabled = false;
            }
        }
        else if (storeItem.purchaseType == StoreItem.PurchaseType.Consumable && storeItem.showConsumableQuantity == true)
        {
            quantityDisplay.text = (storeItem.GetQuantity()).ToString();
            quantityDisplay.renderer.enabled = true;
        }

        // Disable the quantityDisplay for equipment or if showConsumableQuantity is set to false;
        if (storeItem.purchaseType == StoreItem.PurchaseType.Equipment || storeItem.showConsumableQuantity == false)
        {
            quantityDisplay.renderer.enabled = false;
        }

        // Write the ap store cost to the store's text
        if (!storeItem.rankLocked)
        {
            appStoreCostText.text = storeItem.GetStoreCostText();
        }
        else
        {
            appStoreCostText.text = string.Empty;
        }

        // Set the text mesh materials to give the appearance that the item is available and can be afforded.
        heading.renderer.sharedMaterial = canAffordMaterial;

        // The branch order sets priority: an unpurchased item with a price, then rank lock, then
        // equipped, then equippable, then no label.
        if (storeItem.GetCost() > 0 && !itemPurchased)
        {            
            costText.renderer.enabled = true;
            
            // Unmet prerequisites or too few coins grey out both the cost and the heading and block
            // interaction.
            if (!prerequisitesMet || storeItem.GetCost() > totalCoins)
            {
                costText.text =  storeItem.GetCostText();
                costText.renderer.sharedMaterial = cantAffordMaterial;

                // Prevent the store item from being enabled
                enableItem = false;

                // Set the heading up as if the item can't be afforded.
                heading.renderer.sharedMaterial = cantAffordMaterial;
            }
            else
            {
                costText.text = storeItem.GetCostText();
                costText.renderer.sharedMaterial = canAffordMaterial;
            }
        }
        else if (storeItem.rankLocked && !itemPurchased)
        {
            if (storeItem.SaleItemValid)
            {
                costText.text = rankLockedPrefixText + storeItem.GetStoreCostText();
                costText.renderer.sharedMaterial = canAffordMaterial;
                costText.renderer.enabled = true;
            }
        }
        else if (storeItem.equipment != null && storeItem.equipment.IsEquipped())
        {
			buyText.SetActive(false);
            costText.text = "已装备";
            costText.renderer.enabled = true;
            // Prevent the store item from being enabled
            enableItem = false;
            costText.renderer.sharedMaterial = canAffordMaterial;
            
        }
        else if (storeItem.equipment != null)
        {
            buyText.SetActive(false);
			costText.text = "装备";
            costText.renderer.enabled = true;
            costText.renderer.sharedMaterial = equippedMaterial;
            
        }
        else
        {
            costText.text = string.Empty;    
            costText.renderer.enabled = false;
        }

        // Update the item's interactivity status.
        
        if( enableItem )
        {
            uiElement.Enable();
        }
        else
        {
            uiElement.Disable();
        }
    }
	
   /// <summary>
    /// Sets various renderers on and off to show or hide the confirm button, or hide the store item.
    /// </summary>
    ///
    /// <param name="render">
    /// If true, the renderers will be enabled, else the renderers will be disabled
    /// </param>
    private void SetConfirmRenderers(bool render)
    {
        for (int i = 0; i < confirmRenderers.Length; i++)
        {
            if(confirmRenderers[i] != null)
            {
                confirmRenderers[i].enabled = render;
            }
        }
    }
    
    /// <summary>
    /// This is called when the store hides all of its menu items.
    /// </summary>
    private void OnDisable()
    {
        // If this item owned the open confirm, the slide is reset and the shared slot released
        // when it is disabled.
        if (currentConfirmItem != null)
        {
            if (currentConfirmItem == this)
            {
                confirmOnOff.ResetAtEndOfOff();
                currentConfirmItem = null;
            }
        }

        SetConfirmRenderers(false);

        inputFrameCount = 0;
    }

    /// <summary>
    /// This is called when the player presses the store menu item, enabling it and the player to purchase it.
    /// </summary>
    public void Pressed()
    {
        // When nothing is left to buy, or the confirm is already showing on this item, the press
        // acts as the select or buy action; otherwise the first press opens the confirm.
        if( storeItem.CanPurchase() == false ||
            (confirmOnOff.OnScreen() == true && currentConfirmItem == this) )
        {
			if( currentConfirmItem != null )
			{
				if( currentConfirmItem != this )
	            {
	                HideCurrentConfirm();
	            }
			}
				
            // Selecting a weapon ends any weapon trial that is running.
            if( storeItem.category == StoreItem.Category.Weapons && HudHandling.bIsTrying == true )
            {
                HudHandling.curWeapon = null;
                HudHandling.iDemo = 0;
                HudHandling.bIsTrying = false;
            }
			 currentMenuItem = this;

            storeItem.Selected();

            // Update the store items
            if (store != null)
            {
                // Every item is refreshed because a purchase or equip changes coins and equipped
                // state for the others.
                store.UpdateStoreItems();
            }
        }
        else
        {
            confirmOnOff.SlideOn();
            SetConfirmRenderers(true);

            // Hide the existing confirmation menu if a new one is being shown
            if (currentConfirmItem != this)
            {
                HideCurrentConfirm();
            }

            currentConfirmItem = this;
        }
    }

    /// <summary>
    /// Late update.
    /// </summary>
    public void LateUpdate()
    {
        if (currentConfirmItem == this && uiElement.State == UIElement.UIElementState.Normal)
        {
            // Count how many frames the yes/ no buttons have been onscreen
            if( InputManager.inputData.Count > 0 )
            {
                inputFrameCount++;
            }
            else
            {
                inputFrameCount = 0;
            }
        }
        else
        {
            inputFrameCount = 0;
        }

        // Any input lasting more than 2 straight frames while the confirm is open dismisses it,
        // e.g. a swipe or scroll.
        if (inputFrameCount > frameCountThreshold)
        {
            HideCurrentConfirm();
            inputFrameCount = 0;
        }
    }

    // Hide the current yes/ no buttons
    public static void HideCurrentConfirm()
    {
        if(currentConfirmItem != null && currentConfirmItem.confirmOnOff != null)
        {
           currentConfirmItem.confirmOnOff.SlideOff();
        }
        currentConfirmItem = null;
    }
}
