/*
 * Runs the helicopter intro that delivers the player into a level. OnPostLoad finds the player,
 * hero model, camera and HUD objects and disables player movement and shooting, and Start relies
 * on the references it fills. Start resets per-level systems and then either parents the hero
 * model and camera to the chopper's attach nodes or, with instantDropOff, skips straight to play.
 * OnChopperDropOff starts DropOffHero. That coroutine returns the model and camera to their usual
 * parents, re-enables the player, plays the fly-away clip and switches the HUD and skip button. It
 * then hides the chopper, increments the level's play count and, for story missions, may show a
 * HUD dialog chosen by chapter, level and play count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ChopperDropOff : MonoBehaviour
{
	private Transform heroModelAttachNode;
	private Transform heroModelNode;
	private Transform heroModelDefaultParent;
	private Transform heroNode;
	
	private Transform cameraAttachNode;
	private Transform cameraNode;
	private Transform cameraParentNode;
	private FollowXYZ cameraFollowYNode;
	
	private PlayerMovement heroMovement;
	private PlayerShooting heroShooting;
	
	private UIMenuManager uiMenuManager;
	private UIMenu hudMenu;
	private UIMenu hudPauseOnlyMenu;
	
	private ComboCounter comboCounter;
	private ScoreCounter scoreCounterController;
	
	private MissionControl missionControl;
	
	public AnimationClip chopperFlyAwayAnimation;
	
	public string cameraAttachNodeName = "CameraAttachNode";
	public string heroModelAttachNodeName = "HeroAttatchPoint";
	
	public bool instantDropOff = false;
	
	public bool onMission = true;
	
	public UIElementEnabler timebombTimerEnabler;
	public UIElementEnabler runEnabler;
	public UIElementEnabler actionEnabler;
	public UIElementEnabler skipEnabler;
	
	private PersistantLevelDataManager levelData;
	
	private InfoMessage infoMessage;
	
	private string hudMenuName = "HUD";
	private string hudPauseOnlyMenuName = "HUDPauseOnly";
	
	// as TakeOffAnimation cannot be found the animation plays a 'fake' TakeOffAnimation event.
	private void TakeOffAnimationEvent()
    {
    }
	
	private void Awake()
	{	
		// This is paired with the unregister call in OnDestroy.
		InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
	}

	private void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}
	
	public void OnPostLoad()
	{			
		//get required nodes
        cameraAttachNode = transform.FindChildRecursive(cameraAttachNodeName);
        heroModelAttachNode = transform.FindChildRecursive(heroModelAttachNodeName);
				
		levelData = PersistantLevelDataManager.GetInstance();
		
		//if references havent been setup yet and are null we need to retrieve the values from the scene
		GameObject playerObject = CachedUniqueTagObjectMap.GetObject("Player");
		
		// Each reference is fetched only while null, so a repeated OnPostLoad keeps the existing
		// references and does not disable the player a second time.
		if(heroMovement == null)
		{
			heroMovement = playerObject.GetComponent<PlayerMovement>();
			heroMovement.enabled = false;//disable the player on this occassion
		}
		
		if(heroShooting == null)
		{
			heroShooting = playerObject.GetComponent<PlayerShooting>();
			heroShooting.enabled = false;//disable the shooting also
		}
		
		if(heroNode == null)
		{
			heroNode = playerObject.transform;
		}
		
		if(heroModelNode == null)
		{
			heroModelNode = CachedUniqueTagObjectMap.GetObject("HeroModel").transform;
			// The model's original parent is saved so DropOffHero can put the model back after the
			// ride.
			heroModelDefaultParent = heroModelNode.parent;
		}
		
		if(cameraNode == null)
		{
			cameraNode = CachedUniqueTagObjectMap.GetObject("CameraContainer").transform;
		}
		
		if(cameraParentNode == null)
		{
			cameraParentNode = CachedUniqueTagObjectMap.GetObject("CameraParent").transform;
		}
		
		if(cameraFollowYNode == null)
		{
			cameraFollowYNode = CachedUniqueTagObjectMap.GetObject("CameraFollowPlayer").GetComponent<FollowXYZ>();
		}
		
		// missionControl and both HUD menus are fetched in this same block, which is keyed on
		// uiMenuManager alone.
		if(uiMenuManager == null)
		{
			uiMenuManager = UIMenuManager.GetInstance();
			missionControl = MissionControl.GetInstance ();
			hudMenu = uiMenuManager.GetMenu(hudMenuName);
			hudPauseOnlyMenu = uiMenuManager.GetMenu(hudPauseOnlyMenuName);
		}
		
		if(comboCounter == null)
		{
			comboCounter = CachedUniqueTagObjectMap.GetObject("ComboCounter").GetComponent<ComboCounter>();
		}
	}
	
	public void Start ()
	{
		if(onMission)
			AnalyticsGamePhase.SetNewPhaseStatic(AnalyticsGamePhase.GamePhase.On_Mission);
		
		if(actionEnabler != null)
			actionEnabler.Disable(true);
		
		if(runEnabler != null)
			runEnabler.Disable(true);
		
		if(timebombTimerEnabler != null)
			timebombTimerEnabler.Disable(true);

		if (skipEnabler != null)
			skipEnabler.Disable(true);
		
		// The invoked call runs on a later frame, after infoMessage is assigned below.
		Invoke ("DismissLevelMessage",0.1f);		

		infoMessage = InfoMessage.GetInstance();
		
		LeaderboardManager.GetInstance().RetrieveOnlineScoresForPlayer(Application.loadedLevel,GameModeManager.GetGameMode());
		
		//reset the combo counter
		comboCounter.Reset();
		
		//ensure the slow mo is switched off
		SlowTimeController.GetInstance().ReturnToDefaultTimeScale(0.0f,true);

		// Clears the per-level achievement progress at the start of each level.
		InGameAchievementManager.ResetType(InGameAchievement.CompletionType.LevelCounter);
		InGameAchievementManager.ResetType(InGameAchievement.CompletionType.LevelCollectionUnique);
		
        if (instantDropOff == false)
		{
            missionControl.ShowInfoMessage(Application.loadedLevel);

            //automatically attach the model and camera to the attach nodes so they are ready for dropoff.
            heroModelNode.parent = heroModelAttachNode;
            heroModelNode.localPosition = Vector3.zero;
            heroModelNode.localRotation = Quaternion.identity;

            cameraNode.parent = cameraAttachNode;
            cameraNode.localPosition = Vector3.zero;
            cameraNode.localRotation = Quaternion.identity;

            if (onMission)
            {
                uiMenuManager.TransitionToMenu(hudPauseOnlyMenu, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
                // A second dismissal, at 0.5 seconds, follows the mission info message shown
                // above.
                Invoke("DismissLevelMessage", 0.5f);
            }
		}
		else
		{
			InstantDropOff();
		}
	}
	
	private void DisplayStoreNotification()
	{
		StoreNotificationManager.CheckAffordableItems();
	}
	
	private void DismissLevelMessage()
	{
		infoMessage.ForceHideMessage();
	}
	
	private void OnChopperDropOff()
	{
		StartCoroutine(DropOffHero());
	}
	
	private IEnumerator DropOffHero()
	{
		heroModelNode.parent = heroModelDefaultParent;
		// Re-parenting keeps the world pose, so each node is blended to its new local origin over
		// 0.2 seconds instead of snapping there.
		StartCoroutine(BlendPosition.BlendNodeToTargetLocal(heroModelNode, Vector3.zero, Quaternion.identity, 0.2f));
		cameraNode.parent = cameraParentNode;
		StartCoroutine(BlendPosition.BlendNodeToTargetLocal(cameraNode, Vector3.zero, Quaternion.identity, 0.2f));
		
		heroMovement.enabled = true;
		heroShooting.enabled = true;
		heroMovement.ChangeState(PlayerMovement.MovementState.Run);
		
		yield return new WaitForSeconds(0.5f);
		
		animation.CrossFade(chopperFlyAwayAnimation.name);
		InGameAchievementManager.ReportAchievement("drop_off", 1);
		// The around_the_world achievement is reported with the chapter index as its progress
		// value.
		int levelsPlayed = levelData.GetChapterIndex(Application.loadedLevel);
		InGameAchievementManager.ReportAchievement("around_the_world", levelsPlayed);
		InGameAchievementManager.ActivateAchievement("ace");

        if (onMission && !levelData.GetLevelData(Application.loadedLevel).isBriefing)
		{
			uiMenuManager.TransitionToMenu(hudMenu, UIMenuManager.TransitionType.ForwardAlternative, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
		}
		
		yield return null;
		
		if(skipEnabler!= null)
		{
			// Skip is offered only in briefing levels whose next scene index is already unlocked.
			if(levelData.GetLevelData(Application.loadedLevel).isBriefing && levelData.LevelUnlocked(Application.loadedLevel + 1))
			{
				skipEnabler.Enable();
			}
			else
			{
				skipEnabler.Disable();
			}
				
		}
		
		// Waits the full length of the fly-away clip before the chopper is hidden.
		yield return new WaitForSeconds(animation[chopperFlyAwayAnimation.name].length);
		
		gameObject.SetActive(false);
		
		GameModes gameMode = GameModeManager.GetGameMode();
		
		int curLevel = levelData.GetCurrentIndex(Application.loadedLevel);
		int curChapter = levelData.GetChapterIndex(Application.loadedLevel);
		
		// The count is incremented and stored before the dialog choice, so the first completed
		// drop-off of a level sees nCount 1.
		int nCount = levelData.GetLevelPlaycount(Application.loadedLevel);
		nCount++;
		levelData.SetLevelPlayCount(Application.loadedLevel, nCount);
		
		if(levelData.GetLevelData(Application.loadedLevel).isBriefing == false && (gameMode == GameModes.Story))
		{
			AnalyticsManager.OnEventSection(string.Empty, "level:" + Application.loadedLevel, "level1" + curChapter.ToString() + curLevel.ToString(), string.Empty);
			
			HudHandling.curWeapon = null;
			// load demoreminders dialog when we dropoff in the apropriate levels
			HudHandling hudHandlingComp = null;
			UIMenu pMenu = UIMenuManager.GetInstance().GetMenu("HUD");
			
			GameObject HudObj = pMenu.gameObject;
			if (HudObj != null)
			{
				hudHandlingComp = HudObj.GetComponent<HudHandling>();
			}

			// Chapter 0 level 1 never shows a dialog.
			if (curChapter == 0 && curLevel == 1)
			{
				yield break;
			}
			else if (nCount > 1)
			{
				if (curChapter == 0)
				{
					if (curLevel == 10 
					    || curLevel == 13
					    || curLevel == 15)
					{

						hudHandlingComp.ShowDlg(0, 2, curChapter, curLevel, nCount, true );	
					}
				}
				else if (curChapter == 1)
				{
					if (curLevel == 5 
					    || curLevel == 10
					    || curLevel == 15)
					{
											
						hudHandlingComp.ShowDlg(0, 2, curChapter, curLevel, nCount , true);	
					}
				}
				else if (curChapter == 2)
				{
					if (curLevel == 5 
					    || curLevel == 10)
					{
											
						hudHandlingComp.ShowDlg(0, 2, curChapter, curLevel, nCount , true);	
					}
				}

			}
            else
			{
				// On the first play, chapter 0 levels 3 and 12 and chapter 1 level 5 get their own
				// one-off dialogs, and the other listed levels get the same dialog as on replays.
				// Every chapter above 1 falls into the last branch here.
				if (curChapter == 0)
				{
					switch (curLevel)
					{
						case 3:
							hudHandlingComp.ShowDlg(1, 1, curChapter, curLevel, nCount , false);
							break;
						case 12:
							hudHandlingComp.ShowDlg(2, 1, curChapter, curLevel, nCount, false);
							break;						
						
						case 10:
						case 13:
						case 15:
							hudHandlingComp.ShowDlg(0, 2, curChapter, curLevel, nCount, true);	
							break;	
						
						default:
							break;
					}
				}
				else if (curChapter == 1)
				{
					switch (curLevel)
					{
					case 5:
						hudHandlingComp.ShowDlg(3, 1, curChapter, curLevel, nCount, false);
						break;

					case 10:
					case 15:												
						hudHandlingComp.ShowDlg(0, 2, curChapter, curLevel, nCount, true);	
						break;	
										
					default:
						break;
					}
				}
				else
				{
					switch (curLevel)
					{	
					case 5:
					case 10:						
						hudHandlingComp.ShowDlg(0, 2, curChapter, curLevel, nCount, true);	
						break;	
										
					default:
						break;
					}
				}

				
			}


		}
	}
	
	/// <summary>
	/// Skips the chopper entirely. The chopper is hidden, the player is re-enabled and sent
	/// OnRespawn and then OnRespawnLate. In missions, briefing levels get the pause-only HUD and
	/// all others get the full HUD.
	/// </summary>
	private void InstantDropOff()
	{				
		DismissLevelMessage();
		
		animation.Stop ();
		
		gameObject.SetActive(false);
		
		
		heroMovement.enabled = true;
		heroShooting.enabled = true;
		heroNode.gameObject.SendMessage ("OnRespawn",false);
		heroNode.gameObject.SendMessage ("OnRespawnLate",false);
		
		

		if(onMission)
		{
			if(levelData.GetLevelData(Application.loadedLevel).isBriefing)
			{
				uiMenuManager.TransitionToMenu(hudPauseOnlyMenu, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
			}
			else
			{
				uiMenuManager.TransitionToMenu(hudMenu, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
			}
		}
		
		if(skipEnabler!= null)
		{
			if(levelData.GetLevelData(Application.loadedLevel).isBriefing && levelData.LevelUnlocked(Application.loadedLevel + 1))
			{
				skipEnabler.Enable();
			}
			else
			{
				skipEnabler.Disable();
			}
				
		}
	}
}
