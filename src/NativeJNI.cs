/*
 * Bridges to the Android activity for payments, store and platform info, sound settings and
 * quitting. Each query looks up the current activity and calls a Java method by name. pay and
 * payex store a callback that payCallback fires once when the Java side reports the result. A
 * single instance is kept in a static field and survives scene loads.
 */
using UnityEngine;


public class nativeJNI : MonoBehaviour {
	/// <summary>
	/// MARKET_* values are compared with getOperation(), and the *_PLATFORM_ID values with
	/// getPlatform().
	/// </summary>
	public const int MARKET_UMENG = 0;
	public const int MARKET_CM = 1;
	public const int MARKET_TELECOM = 2;
	public const int CMWAP_PLATFORM_ID = 1;
	public const int CMWM_PLATFORM_ID = 2;
	public const int CU3_PLATFORM_ID = 2;
	public const int CU5_PLATFORM_ID = 3;

	private static nativeJNI singleInstance;
	System.Action<int> callback;
	System.Action<int,int> callbackex;
	int extraCoinBonus;
	/// <summary>
	/// Sets the static instance so GetInstance works. Objects whose Start or Awake uses GetInstance
	/// need this Awake to have run first.
	/// </summary>
	void Awake()
	{
		singleInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static nativeJNI GetInstance()
	{
		return singleInstance;
	}
	/// <summary>
	/// Stores the callback and bonus for payCallback to use. A second pay or payex before the
	/// result arrives overwrites what was stored.
	/// </summary>
	public void payex(int payID, System.Action<int,int> cb,int extraBonus){
		print("nativeJNI:pay->start:"+payID);
		callbackex = cb;
		extraCoinBonus = extraBonus;
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("pay",new object[]{payID});
		print("nativeJNI:pay->end.");
	}
	public void pay(int payID, System.Action<int> cb){
		print("nativeJNI:pay->start:"+payID);
		callback = cb;
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("pay",new object[]{payID});
		print("nativeJNI:pay->end.");
	}
	public void moreGame(){
		print("nativeJNI:moreGame->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("moreGame");
		print("nativeJNI:moreGame->end.");
	}
	
	public string GetUmengAppKey(){
		print("nativeJNI:GetUmengAppKey->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string strKey = jo.Call<string>("getUMengAPPKey");
		print("nativeJNI:GetUmengAppKey->end.");
		return strKey;
	}
	
	public string GetVersion(){
		print("nativeJNI:GetVersion->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string strVersion = jo.Call<string>("getVersion");
		print("nativeJNI:GetVersion->end:"+strVersion);
		return strVersion;
	}
	
	public string GetUmengChannelId(){
		print("nativeJNI:GetUmengChannelId->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string strChannelID = jo.Call<string>("getUMengChannelID");
		print("nativeJNI:GetUmengChannelId->end:"+strChannelID);
		return strChannelID;
	}
	
	/// <summary>
	/// Expects data as two integers joined by ':', where the second is the result code. For
	/// example, "5:1" passes 1 to the callback. The single-argument callback is checked first, and
	/// each callback is cleared after one use, so a repeated result does nothing.
	/// </summary>
	public void payCallback(string data){
		print("nativeJNI:payCallback");
		string[] dt= data.Split(new char[]{':'});
		int iitemID = int.Parse(dt[0]);
		int icode = int.Parse(dt[1]);
		if(callback!=null){
			callback(icode);
			callback = null;
		}else if(callbackex!=null)
		{
			callbackex(icode,extraCoinBonus);
			callbackex = null;
			extraCoinBonus = 0;
		}
	}
	
	public int getOperation(){
		print("nativeJNI:getOperation->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		int ioperation = jo.Call<int>("getOperation");
		print("nativeJNI:getOperation->end:"+ioperation);
		return ioperation;
	}
	
	public int getPlatform(){
		print("nativeJNI:getPlatform->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		int iplatform = jo.Call<int>("GetPlatformID");
		print("nativeJNI:getPlatform->end:"+iplatform);
		return iplatform;
	}

	/// <summary>
	/// A value of 1 from GetMusicStatus means sound is on, and any other value is treated as muted.
	/// </summary>
	public bool isMuteSound()
	{
		print("nativeJNI:isMuteSound->start.");
		AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		int muteSound = jo.Call<int>("GetMusicStatus");
		print("nativeJNI:isMuteSound->end:"+muteSound);
		if(muteSound == 1)
		{
			return false;
		}
		return true;
	}

	public void SetPlatform(int nPlatformId)
	{
	}

	/// <summary>
	/// On platform ids 2 and 3 the Java exit routine is called, and the app quits only when
	/// OnTeleQuitCallback arrives. Other platforms quit at once.
	/// </summary>
	public void QuitGame()
	{
		int nPlatId = getPlatform();
		if(nPlatId == nativeJNI.CU3_PLATFORM_ID 
		   || nPlatId == nativeJNI.CU5_PLATFORM_ID)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.jalnetix.majormayhem.UnityPlayerNativeActivity");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("telecomGameExit");
			print("nativeJNI:QuitGame->end:");
		}
		else{
			Application.Quit ();
		}
	}

	public void OnTeleQuitCallback(string strMsg)
	{
		print("nativeJNI::OnTeleQuitCallback");
		Application.Quit();
	}
}
