/*
 * Sets up the start screen buttons from the market and platform reported by nativeJNI, and routes
 * the first menu transition. The first ever transition sets a stored flag, clears the menu stack
 * and loads scene 3. Later transitions go through this object's UIMenu.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{
	public GameObject aboutButton;
	public GameObject moreGameBtn;
	// Use this for initialization
	void Start () 
	{
		Debug.Log ("start screen");
		int nMarketId = nativeJNI.GetInstance().getOperation();
		int nPlatformId = nativeJNI.GetInstance().getPlatform();
		// In every market the platform branches act alike. CM and UMENG hide both buttons, TELECOM
		// shows both, and any other market id leaves them unchanged.
		if(nMarketId == nativeJNI.MARKET_CM)
		{
			if (nPlatformId == nativeJNI.CMWAP_PLATFORM_ID)
			{
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(false);
				}
				if(aboutButton!=null)
				{
					aboutButton.SetActive(false);
				}
			}
			else if (nPlatformId == nativeJNI.CMWM_PLATFORM_ID)
			{
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(false);
				}
				if(aboutButton!=null)
				{
					aboutButton.SetActive(false);
				}
			}
			else
			{
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(false);
				}
				if(aboutButton!=null)
				{
					aboutButton.SetActive(false);
				}
			}
		}
		else if( nMarketId == nativeJNI.MARKET_TELECOM)
	  	{
			if (nPlatformId == nativeJNI.CMWAP_PLATFORM_ID)
			{
				if(aboutButton!=null)
				{
					aboutButton.SetActive(true);
				}
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(true);
				}
			}
			else if (nPlatformId == nativeJNI.CMWM_PLATFORM_ID)
			{
				if(aboutButton!=null)
				{
					aboutButton.SetActive(true);
				}
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(true);
				}
			}
			else
			{
				if(aboutButton!=null)
				{
					aboutButton.SetActive(true);
				}
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(true);
				}
			}
	  	}
	 	else if( nMarketId == nativeJNI.MARKET_UMENG)
	  	{
			if (nPlatformId == nativeJNI.CMWAP_PLATFORM_ID)
			{
			  if(aboutButton!=null)
				{
					aboutButton.SetActive(false);
				}
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(false);
				}
			}
			else if (nPlatformId == nativeJNI.CMWM_PLATFORM_ID)
			{
				if(aboutButton!=null)
				{
					aboutButton.SetActive(false);
				}
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(false);
				}
			}
			else 
			{
				if(aboutButton!=null)
				{
					aboutButton.SetActive(false);
				}
				if(moreGameBtn != null)
				{
					moreGameBtn.SetActive(false);
				}
			}
	  }
	}

	/// <summary>
	/// PlayerPrefs keeps "firstLogin" between runs, so only the first transition ever skips the
	/// requested menu and goes straight to scene 3. The return value is always 0.
	/// </summary>
	public float TransitionToMenu(UIMenu menu, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption)
	{
		bool bFirstLogin = PlayerPrefs.HasKey("firstLogin");
		if(bFirstLogin)
		{
			//transition to it,and call a function to plan next transition
			UIMenu myMenu = GetComponent<UIMenu>();
			if(myMenu)
			{
				myMenu.TransitionToMenu(menu,transitionType,stackOption);
			}		
		}
		else
		{
			//transition the logo and enter combat box
			PlayerPrefs.SetInt("firstLogin",1);
			UIMenuManager.GetInstance().ClearMenuStack(true);
			EndScreenSceneTransition trans = MissionControl.GetInstance().GetComponent<EndScreenSceneTransition>();
			trans.StartTransitionToScene(3);
		}
		return 0.0f;
	}
	
	//operation is telecom will show aboutbutton
	void Awake()
	{
		if(nativeJNI.GetInstance().getOperation() == nativeJNI.MARKET_TELECOM)
		{
			aboutButton.SetActive(true);
		}
	}

	public void moreGame()
	{
		nativeJNI.GetInstance().moreGame();
	}
}
