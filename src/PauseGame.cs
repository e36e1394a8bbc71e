using UnityEngine;

/// <summary>
/// Pauses around menu transitions using a PauseGameControlHelper on the same GameObject. If no
/// helper is there, the calls throw.
/// </summary>
public class PauseGame : MonoBehaviour
{
	// Define local variables for storing MonoBehaviour references.
	private UIMenuManager manager;
	private PauseGameControlHelper pauseHelper;
	
	/// <summary>
	/// Call this to first pause the game and then transition to a new menu using the specified options.
	/// </summary>
	public void pushMenu(UIMenu menu, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption)
	{
		// Use local class variables to reduce calls to UnityEngine.GameObject.GetComponent(...).
		// If this is the first call to this functions, then the valuse for these class 
		// variables will be null.  
		if(!manager){
			manager = UIMenuManager.GetInstance();
		}
		if(!pauseHelper){
			pauseHelper = (PauseGameControlHelper)gameObject.GetComponent("PauseGameControlHelper");
		}
		
		
		// If hud was not paused, then pause the game by calling the pause game 
		// position control methods exposed by the helper.
		if(!pauseHelper.isPaused()){
			// Pause only when not already paused, and before the transition starts.
			pauseHelper.Pause();
		}
		
		manager.TransitionToMenu(menu, transitionType, stackOption);
	}
	
	
	/// <summary>
	/// Transition to the menu at the top of the transition stack and then resume any pause game 
	/// event if any was active.
	/// </summary>
	public void popMenu()
	{
		if(!manager){
			manager = UIMenuManager.GetInstance();
		}
		if(!pauseHelper){
			pauseHelper = (PauseGameControlHelper)gameObject.GetComponent("PauseGameControlHelper");
		}
		
		// If Helper is paused, Unpause and then transition
		// If the helper is not paused, then just post a transition.  THerefore we need to check for pause games
		// before we execute the transition.
		if(pauseHelper.isPaused()){
			// Both branches pop the same way; only the unpause differs.
			pauseHelper.Unpause();
			manager.PopTransitionMenu(UIMenuManager.TransitionType.Back);
		}else{
			manager.PopTransitionMenu(UIMenuManager.TransitionType.Back);
		}
	}
	
	
	public void popDoneMenu()
	{
		if(!manager){
			manager = UIMenuManager.GetInstance();
		}
		if(!pauseHelper){
			pauseHelper = (PauseGameControlHelper)gameObject.GetComponent("PauseGameControlHelper");
		}
		
		// Paused: unpause and go back one menu. Not paused: jump to the bottom menu instead of
		// popping.
		if(pauseHelper.isPaused()){
			pauseHelper.Unpause();
			manager.PopTransitionMenu(UIMenuManager.TransitionType.Back);
		}else{
			manager.TransitionToBottomMenu(UIMenuManager.TransitionType.ForwardAlternative);
		}
	}
}
