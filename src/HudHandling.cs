/*
 * Drives in-game HUD prompts: a supply button shaken every ten seconds, a timed tip button, and
 * the weapon trial and recommendation dialog. OnEnable starts the shaking timer, and Update ends
 * each shake and tip after its interval and resets everything when the mission fails. ShowDlg
 * picks a demo or a random unowned pool weapon, pauses the game and opens "weaponTryNewDlg". The
 * dialog then calls back into Try, CancelRecommend or Recommend. The statics bIsTrying, iDemo and
 * curWeapon are shared with DemoScreen, which reads them to offer the tried weapon and to restore
 * the previous one.
 */
using UnityEngine;

public class HudHandling : MonoBehaviour {
	private const float intervalTime = 3;
	private const float showTipInterval = 12; // 12 seconds
	private const float showDemoInterval = 3; // 3 seconds
	/// <summary>
	/// Holds a supply button index that the next randomShaking call should shake instead of a
	/// random one. A value of -1 means no override.
	/// </summary>
	private int specialItem = -1;

	private StoreItem[] demos = new StoreItem[3];
	public static bool showDemo = false;
	public static int  iDemo;
	public Texture[] weaponPoolTextures=new Texture[5];
	private StoreItem[] weaponPoolStoreItems=new StoreItem[5];
	
	public GameObject tipButton;

	public static Equipment curWeapon;

	public GameObject[] supplyButtons = new GameObject[4];
	private GameObject prevButton;
	
	/// <summary>
	/// Level time at which the current shake started. Zero means no shake is running.
	/// </summary>
	private float time;
	private float tipTime;
	private float demoTime;

	private StoreItem curTryItem;
	private StoreItem recommendItem;
	
	public static bool bIsTrying = false;
	public static bool showTip = false;

	public GameObject pauseObj;
	public GameObject weaponBtnObj;

	void Awake(){
		#region Demo
		demos[0]=Store.GetStoreItem("uzi");
		demos[1]=Store.GetStoreItem("light_machine_gun");
		demos[2]=Store.GetStoreItem("quadzooka");
		#endregion
		weaponPoolStoreItems[0]=Store.GetStoreItem("automatic_shotgun");
		weaponPoolStoreItems[1]=Store.GetStoreItem("minigun");
		weaponPoolStoreItems[2]=Store.GetStoreItem("plasma_rifle");
		weaponPoolStoreItems[3]=Store.GetStoreItem("quadzooka");
		weaponPoolStoreItems[4]=Store.GetStoreItem("auto_launcher");
	}

	/// <summary>
	/// Keeps the last equipped weapon found, or null if none is found. Try calls this before
	/// equipping the trial weapon so the old weapon can be restored later.
	/// </summary>
	public void SetCurWeapon()
	{
		curWeapon = null;
		foreach(StoreItem item in Store.GetStoreItems())
		{
			if(item.category == StoreItem.Category.Weapons && item.equipment && item.equipment.IsEquipped())
			{
				curWeapon = item.equipment;
			}
		}
	}
	void OnEnable(){
		InvokeRepeating("randomShaking", 2, 10);
	}

	void OnDisable(){
		CancelInvoke("randomShaking");
		clean();
		cleanTip();
		cleanDemo();
	}
	private void clean(){
		if(prevButton){
			prevButton.animation.Stop();
			prevButton = null;
		}
		time = 0;
	}
	private void cleanTip(){
		tipButton.SetActive(false);
		tipTime = 0;
	}
	private void cleanDemo()
	{
		demoTime = 0;
	}
	public void CreateHelpHand()
	{
		
	}
	/// <summary>
	/// Restarts the repeating timer with no delay so the chosen button shakes at once.
	/// randomShaking consumes the index and resets it.
	/// </summary>
	private void specialRandomShaking(int index)
	{
		CancelInvoke("randomShaking");
		specialItem = index;
		InvokeRepeating("randomShaking", 0, 10);		
	}

	private StoreItem GetRandomItem()
	{
		return weaponPoolStoreItems[Random.Range(0,5)];
	}

	private int GetRandomIndex()
	{
		return Random.Range(0,5);
	}
	/// <summary>
	/// Relies on InfoMessage.GetInstance() returning a live instance with both secondary text
	/// objects assigned.
	/// </summary>
	public void EnableInfoMessage(bool bEnable)
	{
		InfoMessage.GetInstance().secondaryTextObject1.gameObject.SetActive(bEnable);
		InfoMessage.GetInstance().secondaryTextObject2.gameObject.SetActive(bEnable);
	}

	public void EnableOtherUI(bool bEnable)
	{
		if(weaponBtnObj)
		{
			weaponBtnObj.SetActive(bEnable);
		}
		if(pauseObj)
		{
			pauseObj.SetActive(bEnable);
		}
		// Always touches four entries, so supplyButtons must hold at least four assigned objects.
		for(int i = 0; i < 4; i++)
		{
			supplyButtons[i].SetActive(bEnable);
		}
	}
	/// <summary>
	/// nOldType 1 to 3 selects a fixed demo weapon. Zero or less picks a random weapon from the
	/// pool instead, and nShowType 1 offers it as a trial, while any other value offers it as a
	/// store recommendation.
	/// </summary>
	public void ShowDlg(int nOldType,int nShowType,int nCurCapter,int nCurLevel,int nPlayCount,bool bRandom)
	{
		recommendItem = null;
		if(nOldType > 0)
		{
			if(demos[nOldType-1].GetOwned())
			{
				curTryItem = null;
				iDemo = 0;
				bIsTrying = false;
				recommendItem = null;
				Debug.LogWarning("you have owed the weapon");
				return;
			}
			iDemo = nOldType;

			EnableOtherUI(false);

			curTryItem = demos[nOldType-1];
			if(!PauseGameControl.Paused)
			{
				PauseGameControl.PauseStatic();
			}
			UIMenuManager.GetInstance().TransitionToMenu("weaponTryNewDlg", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.TransitionBoth);
			UIMenu newMenu=UIMenuManager.GetInstance().GetMenu("weaponTryNewDlg");
			if(newMenu)
			{
				WeaponTryRecHandler weaponRecHandler=newMenu.gameObject.GetComponent<WeaponTryRecHandler>();
				if(weaponRecHandler)
				{
					// Mode 1 marks a trial, and iDemo keeps the demo id so DemoScreen can show the
					// matching offer.
					weaponRecHandler.InitAllData(nOldType,1,0,curTryItem,this);
					InfoMessage.GetInstance().Hide();
				}
			}
		}
		else
		{
			// This check guarantees at least one unowned pool weapon exists, so the random redraw
			// loop below can terminate.
			if(IsOwnAllRecommendWeapon())
			{
				Debug.Log("you have owned all the recommended weapons");
				
				curTryItem = null;
				iDemo = 0;
				bIsTrying = false;
				recommendItem = null;
				return;
			}
		
			
			
			Debug.LogWarning ("HudHandling ShowDlg");
			// Random.Range with ints excludes the upper bound, which gives 0 to 4, one slot for
			// each pool entry.
			int nNewIndex = GetRandomIndex();
			StoreItem newItem=weaponPoolStoreItems[nNewIndex];
			while(newItem.GetOwned())
			{
				nNewIndex = GetRandomIndex();
				newItem=weaponPoolStoreItems[nNewIndex];
			}

			if(newItem.GetOwned())
			{
				curTryItem = null;
				iDemo = 0;
				bIsTrying = false;
				recommendItem = null;
				Debug.LogWarning("you have owed the weapon");
				return;
			}

			if(nShowType == 1)
			{
				iDemo = 0;
				curTryItem = newItem;

				EnableOtherUI(false);

				if(!PauseGameControl.Paused)
				{
					PauseGameControl.PauseStatic();
					Debug.LogWarning ("Pause game");
				}
				UIMenuManager.GetInstance().TransitionToMenu("weaponTryNewDlg", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.TransitionBoth);
				UIMenu newMenu=UIMenuManager.GetInstance().GetMenu("weaponTryNewDlg");
				if(newMenu)
				{
					WeaponTryRecHandler weaponRecHandler=newMenu.gameObject.GetComponent<WeaponTryRecHandler>();
					if(weaponRecHandler)
					{
						weaponRecHandler.InitAllData(0,1,nNewIndex,curTryItem,this);
						InfoMessage.GetInstance().Hide();
					
					}
				}
			}
			else
			{
				curTryItem = null;
				iDemo = 0;
				recommendItem = newItem;
				
				EnableOtherUI(false);

				if(!PauseGameControl.Paused)
				{
					PauseGameControl.PauseStatic();
					Debug.LogWarning ("Pause game");
				}
				UIMenuManager.GetInstance().TransitionToMenu("weaponTryNewDlg", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.TransitionBoth);
				UIMenu newMenu=UIMenuManager.GetInstance().GetMenu("weaponTryNewDlg");
				if(newMenu)
				{
					WeaponTryRecHandler weaponRecHandler=newMenu.gameObject.GetComponent<WeaponTryRecHandler>();
					if(weaponRecHandler)
					{
						// Mode 2 is the recommendation. recommendItem is kept so Recommend can
						// focus the store on it.
						weaponRecHandler.InitAllData(0,2,nNewIndex,recommendItem,this);
						InfoMessage.GetInstance().Hide();
					}
				}
			}
		}
	}

	private bool IsOwnAllRecommendWeapon()
	{
		for(int i = 0;i < weaponPoolStoreItems.Length; i ++)
		{
			if(!weaponPoolStoreItems[i].GetOwned())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// SetCurWeapon must run before Equip, or the remembered weapon would be the trial weapon
	/// itself.
	/// </summary>
	public void Try(){
		SetCurWeapon();
		curTryItem.equipment.Equip(true);
		bIsTrying = true;
		UIMenuManager.GetInstance().PopTransitionMenu(UIMenuManager.TransitionType.Back);
		PauseGameControl.UnpauseStatic();
		EnableOtherUI(true);
	}

	public void CancelRecommend()
	{
		UIMenuManager.GetInstance().PopTransitionMenu(UIMenuManager.TransitionType.Back);
		PauseGameControl.UnpauseStatic();
		EnableOtherUI(true);
	}
	public void Recommend()
	{
		EnableOtherUI(true);
		// Opens the weapons store with the Pop stack option and then focuses it on the recommended
		// item. The game is not unpaused here, unlike in Try and CancelRecommend.
		StoreMenu.LoadMenuAsyncStatic(UIMenuManager.GetInstance().GetMenu("StoreWeapons"), UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
		JustStorePos();
	}

	private void JustStorePos()
	{
		UIMenu menu=UIMenuManager.GetInstance().GetMenu("StoreWeapons");
		if(menu != null)
		{
			StoreMenu storeMenu = menu.gameObject.GetComponent<StoreMenu>();
			if(storeMenu != null)
			{
				storeMenu.SetFocusOnItem(recommendItem);
			}
		}
	}
	
	private void randomShaking(){
		clean();
		int index = specialItem;
		if (index < 0) {
			// Random.value lies in 0 to 1, so x lies in 0 to 100 and x/25 gives 0 to 4. The clamp
			// folds 4 into the last button. For example, a value of 0.63 gives x = 63 and index 2.
			int x = (int)(Random.value*100);
			index = Mathf.Min(x/25, supplyButtons.Length - 1);
		}else {
			specialItem = -1;//reset
		}

		GameObject button = supplyButtons[index];
		prevButton = button;
		button.animation.Play();
		time = Time.timeSinceLevelLoad;
	}

	void Update () {
		if (UIMenuManager.missionFailed)
		{
			clean();
			cleanTip();
			cleanDemo();
			return;
		}

		if (showTip)
		{
			showTip = false;
			tipButton.SetActive(true);
			tipTime = Time.timeSinceLevelLoad;
			specialRandomShaking(2);
		}

		// Stops the shake animation after 3 seconds.
		if (time > 0 && Time.timeSinceLevelLoad - time > intervalTime) {
			clean();
		}

		// Hides the tip after 12 seconds.
		if (tipTime > 0 && Time.timeSinceLevelLoad - tipTime > showTipInterval) {
			cleanTip();
		}

		if(demoTime>0&&Time.timeSinceLevelLoad - demoTime > showDemoInterval){
		}
	}

}
