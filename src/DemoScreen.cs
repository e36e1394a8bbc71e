/*
 * Shows the offer screen for a weapon the player has just tried and handles buying it. Update
 * watches the static trial state in HudHandling and fills the text, price and icon for the demo
 * weapon being tried. buyItem starts a special purchase that carries a coin bonus. The payment
 * result then always leads through enterTally, which restores the weapon equipped before the trial
 * and moves on to the score tally.
 */
using UnityEngine;

public class DemoScreen : MonoBehaviour {
	#region private vars
	private StoreItem curItem;
	#endregion

	public TextMesh desc;
	public GameObject icon;
	public TextMesh name;
	public TextMesh price;
	public Texture[] demoTextures = new Texture[3];
	/// <summary>
	/// Entries 0 to 2 match HudHandling.iDemo values 1 to 3, so the index used is always iDemo - 1.
	/// </summary>
	StoreItem[] demos = new StoreItem[3];
	int code;
	int iDemo = 0;
	int nBonusCount;
	public TextMesh bonusText;


	#region MonoBehaviour callbacks
	void Awake() {
		demos[0] = Store.GetStoreItem("uzi");
		demos[1] = Store.GetStoreItem("light_machine_gun");
		demos[2] = Store.GetStoreItem("quadzooka");
	}
	void Update(){
		// The screen is refilled only when the trial id changes. For example, a first iDemo of 2
		// sets code 36 and a bonus of 4000 and shows demos[1].
		if ( HudHandling.bIsTrying && HudHandling.iDemo > 0 && HudHandling.iDemo != iDemo)
		{
			iDemo = HudHandling.iDemo;
			switch (iDemo) {
			case 1:
				code = 35;
				bonusText.text = "2000";
				nBonusCount = 2000;
				break;
			case 2:
				code = 36;
				bonusText.text = "4000";
				nBonusCount = 4000;
				break;
			default:
				code = 37;
				bonusText.text = "6000";
				nBonusCount = 6000;
				break;
			}
			curItem = demos[iDemo - 1];
			desc.text = curItem.description;
			name.text = curItem.displayTitle;
			price.text = curItem.GetCostText();
			icon.renderer.material.mainTexture = demoTextures[iDemo - 1];
		}
	}
	#endregion

	/// <summary>
	/// If a trial is running, HudHandling.curWeapon holds the weapon that was equipped before the
	/// trial, as recorded by HudHandling.SetCurWeapon. It is re-equipped and cleared, and the trial
	/// flag is dropped before the menu stack is cleared for the tally.
	/// </summary>
	public void enterTally(){
		if (HudHandling.bIsTrying) {
			if (HudHandling.curWeapon){
				if(!HudHandling.curWeapon.IsEquipped()){
					HudHandling.curWeapon.Equip(true);
				}
				HudHandling.curWeapon=null;
			}
			HudHandling.bIsTrying = false;
		}
		UIMenuManager manager = UIMenuManager.GetInstance();
		AnalyticsManager.OnEventSection("", "level:"+Application.loadedLevel,"ui_suc_8");
		manager.TransitionToMenu("ScoreTally", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.TransitionBoth);
	}
	
	public void buyItem() {
		curItem.StartSpecialPurchaseEx (code, payCallbackex,nBonusCount);
	}
	/// <summary>
	/// success above zero counts as a paid purchase, which records the item and adds the extra
	/// bonus coins. The tally follows whatever the result.
	/// </summary>
	void payCallbackex(int success,int extraBonus)
	{
		print("DemoScreen: payCallback->" + success);
		if (success > 0)
		{
			curItem.PurchaseSuccessful(curItem.purchaseQuantity);
			Wallet.AddCoins(extraBonus);
		}
		enterTally();
	}
	void payCallback(int success)
	{
		print("DemoScreen: payCallback->" + success);
		if (success > 0)
		{
			curItem.PurchaseSuccessful(curItem.purchaseQuantity);
		}
		enterTally();
	}
}
