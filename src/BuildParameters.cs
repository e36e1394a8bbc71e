using UnityEngine;

/// <summary>
/// Copies the inspector settings below into statics so other code can read the build configuration
/// without a reference to this component.
/// </summary>
public class BuildParameters : MonoBehaviour
{
	public static bool staticsSet = false;
	
	// Static members are set in the Awake() method.  However, we need them
	// they are set in Awake() which occurs during any scene load (which
	// happens to be after the Awake for the MediaControl object).  During a scene load
	// we check static variables on the BuildParameters anyway (even after the level load).
	// Therefore, these static variables should be assigned with their
	// default build setting values as a protection against an incorrect
	// build setting.
	public static Platform platform = Platform.iOS;
	public static Content content = Content.Freemium;
	public static Quality quality = Quality.Mobile;
	public static DebugConfig debugConfig = DebugConfig.Release;

	/// <summary>
	/// These inspector values reach the statics only when Awake runs. Until then, readers see the
	/// defaults declared above.
	/// </summary>
	public Platform platformSetting = Platform.iOS;
	public Content contentSetting = Content.Freemium;
	public Quality qualitySetting = Quality.Mobile;
	public DebugConfig debugConfigSetting = DebugConfig.Release;
	
	void Awake()
	{		
		// Set the static build parameters using the variables set in the inspector.
		platform = platformSetting;
		content = contentSetting;
		quality = qualitySetting;
		debugConfig = debugConfigSetting;
		// Lets callers tell inspector values apart from the fallback defaults.
		staticsSet = true;
	}

	void OnEnable(){}
}
