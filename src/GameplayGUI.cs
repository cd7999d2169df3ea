using UnityEngine;
using System;

/// <summary>
/// Unity calls Awake, then Start, then Update every frame and OnDestroy on teardown; OnDelete is
/// not a Unity message and runs only because OnDestroy calls it.
/// </summary>
public class GameplayGUI : MonoBehaviour
{
	/// <summary>
	/// currently selected constraint type 
	/// </summary>
	public ConstraintType activeConstrainType = ConstraintType.Wood;
	
	#region Inspector
	// top left corner
	public ButtonScript pauseBS;
	
	// bottom left corner
	public ButtonScript undoBS;
	/// <summary>
	/// Corner controls that hideGUI hides together and showGUI brings back; ArrangeButtons moves
	/// each of them horizontally relative to a screen edge at start.
	/// </summary>
	public ButtonScript modeBS;
	public ButtonScript gridBS;
	public ButtonScript runTestBS;
	public ButtonScript clearAllBS;
	public ButtonScript hintBS;
	/// <summary>
	/// Shown only during a test run: Start hides it, RunTestTUHandler shows it when the simulation
	/// starts and hides it again on the way back to edit mode.
	/// </summary>
	public ButtonScript stressBS;

	// hint buttons
	public ButtonScript hintAll;
	/// <summary>
	/// Controls inside hintMenu: hintUse spends one coin, hintGet25 buys the coin pack, hintFree
	/// plays a video ad, oldHint replays the previous part and hintCancel returns to the screen
	/// named in lastHintScreen.
	/// </summary>
	public ButtonScript hintUse;
	public ButtonScript hintGet25;
	public ButtonScript hintFree;
	public ButtonScript oldHint;
	public ButtonScript hintCancel;
	/// <summary>
	/// Coin count shown in hintMenu; written in Start and rewritten by coinsChangedHandler whenever
	/// CoinsManager reports a change.
	/// </summary>
	public exSpriteFont hintCoins;
	
	/// <summary>
	/// Second set of the same controls under hintMenu2, which showHintButtonHandler and
	/// videoErrorCancel open instead of hintMenu while hintOnScene is 0; it has no old-hint button,
	/// and at hintOnScene 0 there is no earlier part to replay.
	/// </summary>
	public ButtonScript hintAll2;
	public ButtonScript hintUse2;
	public ButtonScript hintGet252;
	public ButtonScript hintFree2;
	public ButtonScript hintCancel2;
	public exSpriteFont hintCoins2;
	
	// clear buttons
	public ButtonScript clearYes;
	/// <summary>
	/// Buttons inside clearMenu, which clearAllBS opens; both re-enable editing and call showGUI,
	/// and only clearYes removes the constraints.
	/// </summary>
	public ButtonScript clearCancel;

	// bottom right corner
	public ButtonScript mat1BS;
	/// <summary>
	/// Wood, steel and cable selectors; on levels without steel or cables a tap on mat2BS or mat3BS
	/// opens the matNovAv notice instead of switching material.
	/// </summary>
	public ButtonScript mat2BS;
	public ButtonScript mat3BS;
	
	// pause menu
	public ButtonScript resumeBS; 
	/// <summary>
	/// Pause-menu actions: backToMenuBS saves the bridge before loading the menu scene,
	/// backToLevels leaves through ProgressController, and restartLevel reloads the current level's
	/// scene.
	/// </summary>
	public ButtonScript backToMenuBS;
	public ButtonScript backToLevels;
	public ButtonScript restartLevel;

	// help button
	public ButtonScript helpButton;
	
	// rate buttons
	public ButtonScript rateButton_v1;
	/// <summary>
	/// rateButton_v1 is the plain store link and rateButton_v2 carries the free-hint reward text;
	/// the pause menu shows one of them, or neither while the app is in review.
	/// </summary>
	public ButtonScript rateButton_v2;

	/// <summary>
	/// Hidden when the pause menu opens in review mode and by hintBestTypePause.
	/// </summary>
	public IconsInMenu moreGamesRight;
	
	// hint type buttons
	public ButtonScript hintOptimalType;
	/// <summary>
	/// hintBestType opens the next best-solution part from hintTypeMenu, and hintBestTypePause runs
	/// the hint button flow from the pause menu.
	/// </summary>
	public ButtonScript hintBestType;
	public ButtonScript hintTypeCancel;
	public ButtonScript hintBestTypePause;

	// info screen
	public GameObject hintInfoMenu;
	/// <summary>
	/// Info buttons open hintInfoMenu and record in lastInfoScreen whether they came from the hint
	/// type menu or the pause menu, so hintInfoCancelBS can return there.
	/// </summary>
	public ButtonScript hintInfoBS;
	public ButtonScript hintInfo2BS;
	public ButtonScript hintInfoPauseBS;
	public ButtonScript hintInfoCancelBS;
	public exSpriteFont infoText;
	
	// hint not available
	public GameObject hintErrorBox;
	/// <summary>
	/// hintErrorCancel closes hintErrorBox and reopens the pause menu or the hint type menu
	/// depending on lastHintScreen.
	/// </summary>
	public ButtonScript hintErrorCancel;
	public ButtonScript hintErrorHint;

	// video error popup
	public GameObject videoErrorPopup;
	/// <summary>
	/// Closing the video error popup reopens a hint purchase menu, and first restarts the level if
	/// a test run is in progress and the end popup has not been shown.
	/// </summary>
	public ButtonScript videoErrorCancel;
	

	/// <summary>
	/// Set to "hint" or "pause" by the info buttons and compared by hintInfoCancelBS.
	/// </summary>
	private string lastInfoScreen;
	
	// no coins popup
	public GameObject noCoinsPopup;
	/// <summary>
	/// Buy25 starts the 25-coin purchase; noCoinsPopupCancel closes the popup and brings hintMenu
	/// back with its use button.
	/// </summary>
	public ButtonScript Buy25;
	public ButtonScript noCoinsPopupCancel;

	/// <summary>
	/// Either "build" or "ghost", set before showHint runs; showHint draws a ghost outline for
	/// "ghost" and calls CreatePlayableHint for anything else.
	/// </summary>
	private string hintBuildType;
	
	// star bar
    public GameObject starBar;
	
	// other
	public GameObject costLabel;
	/// <summary>
	/// hintType2Menu holds hintBuildBS and hintGhostBS and is the last step before showHint;
	/// ShowHintType2 opens it once the next hint part is unlocked.
	/// </summary>
	public GameObject hintType2Menu;
	public ButtonScript hintBuildBS;
	public ButtonScript hintGhostBS;
	public GameObject pauseMenu;
	public GameObject hintMenu2;
	public GameObject hintMenu;
	public GameObject clearMenu;
	public GameObject materialMenu;
	public GameObject hintTypeMenu;
	/// <summary>
	/// Opened only through showQualityPopup and closed by qualityCancelButton.
	/// </summary>
	public GameObject qualitySetPopup;
	public ButtonScript qualityCancelButton;
	/// <summary>
	/// Notice for a locked material; it freezes editing until matNovAvCancel restores both
	/// interaction flags.
	/// </summary>
	public GameObject matNovAv;
	public ButtonScript matNovAvCancel;
	/// <summary>
	/// Shown by PulseButton on levels 7 and 15 the first time; newMaterialOK stores a flag so it
	/// does not appear again.
	/// </summary>
	public GameObject newMaterialPopup;
	public ButtonScript newMaterialOK;
	/// <summary>
	/// Shown on levels 13 and 19 each time the level starts, with editing frozen until newWorldOK.
	/// </summary>
	public GameObject newWorldPopup;
	public ButtonScript newWorldOK;
	public exSpriteFont levelName;
	/// <summary>
	/// Whether the help texts are visible; helpButton toggles it, and hideGUI and the start of a
	/// test run clear it while hiding helpTextsGO.
	/// </summary>
	bool helpActive = false;
	
	// video for hint
	bool vidForHint = false;
	
	/// <summary>
	/// Helper object with help texts
	/// </summary>
	GameObject helpTextsGO;

	// three star solution dialog
	public GameObject ThreeStarsSolution;
	/// <summary>
	/// Opened by ShowThreeStarsSolution; Cancel passes the current star count to the end-game GUI,
	/// Yes restarts the level and runs the hint flow.
	/// </summary>
	public ButtonScript ThreeStarsSolutionCancel;
	public ButtonScript ThreeStarsSolutionYes;
	
	/// <summary>
	/// Reference to grid
	/// </summary>
	public GameObject myGridGO;
	
	/// <summary>
	/// reference to GUI camera
	/// </summary>
	public Camera guiCamera;

	/// <summary>
	/// Which solution the next hint shows: BEST_SOLUTION_SUFIX while hintOnScene is below
	/// maxHintsAvailableForLevel and the level has fewer than one star, EXTREME_SOLUTION_SUFIX
	/// otherwise. The same test is repeated in each place that unlocks or shows a hint.
	/// </summary>
	string hintType = HintHelper.BEST_SOLUTION_SUFIX;

	/// <summary>
	/// wether the simulation is currently running
	/// </summary>
	public bool isSimulation = false;
	
	/// <summary>
	/// 
	/// 0 - hide
	/// 1 - transparency 0
	/// 2 - transparency 20
	/// 3 - transparency 40
	/// 4 - transparency 60
	/// 5 - just show lines
	/// </summary>
	int gridState = 4;

	/// <summary>
	/// Checked with shouldDisplayHintAfterSimulationIsOver when a test run ends; when this is false
	/// and the delay flag is set, a ghost hint is drawn and this becomes true.
	/// </summary>
	public bool isHintDisplayed = false;
	
	/// <summary>
	/// Used to delaying hint showing
	/// </summary>
	bool shouldDisplayHintAfterSimulationIsOver = false;
	
	/// <summary>
	/// Taken in Awake from the component on the hint button's object.
	/// </summary>
	public HintHelper hintHelper;

	
	/// <summary>
	/// Its Cost is added to the bridge cost in Update to give the displayed price.
	/// </summary>
	UnderConstructionSpritesManager ucsm;
	
	#endregion

	#region Logic
	
	public EngineUserInteraction engineUserInteraction;
	/// <summary>
	/// Last price written to costLabel. The -100 start value makes the first Update with any other
	/// price write the label; for a bridge cost of 0 and ucsm.Cost of 0 the label becomes "0 / "
	/// plus the maximum.
	/// </summary>
	public int bridgeCost = -100;
	
	#endregion

	/// <summary>
	/// 0 - off 
	/// 1 - on
	/// </summary>
	public int onGuiOPT = 1;

	/// <summary>
	/// Level Hint amount that is power to unlock level
	/// </summary>
	public static int levelHintToUnlock = -100;
		
	/// <summary>
	/// Found in Start on the "Finish" object; used for its star count and to restart the level.
	/// </summary>
	ProgressController progresController;
	/// <summary>
	/// Component of the EndScreen instance created in Start; the hint handlers restart it or show
	/// its icons when the hint flow began from the end screen.
	/// </summary>
	private EndGameGUI endGameGui;
	
	/// <summary>
	/// Scale of the pulsing material button before iTween doubles it, so newMaterialOK can put it
	/// back.
	/// </summary>
	Vector3 startScale;

	/// <summary>
	/// Sent with every hint report in showHint.
	/// </summary>
	string hintCurrency = string.Empty;
	/// <summary>
	/// Which screen opened the hint flow: the handlers here assign "game" and "pause", and the
	/// cancel handlers treat any other value as the end screen and reopen it; "end" also makes the
	/// build and ghost buttons restart endGameGui.
	/// </summary>
	public string lastHintScreen;
	/// <summary>
	/// Passed to analytics in showHint as the hint's source.
	/// </summary>
	public string hintFrom = "endgame";
	/// <summary>
	/// Only cleared, by the grid button on its way to state 0; RunTestTUHandler uses it for a first
	/// choice of grid sprites, which the stored gridState then replaces.
	/// </summary>
	bool gridOn = false;
	/// <summary>
	/// True while a ghost hint is on screen. The hint button then hides the ghost instead of
	/// opening the hint flow, a test run hides it, and returning to edit mode redraws it.
	/// </summary>
	bool ghostHintShown = false;
	/// <summary>
	/// Kept so OnDestroy can remove the exact delegate added in Start; a new lambda written in
	/// OnDestroy would be a different instance and would not unsubscribe.
	/// </summary>
	Action<int> coinsChangedHandler;
	
	/// <summary>
	/// Hints that are shown in current level
	/// </summary>
	public int hintOnScene = 0;
	
	/// <summary>
	/// Set in Start from LevelNameHelper for the loaded scene; hintOnScene is compared with it to
	/// choose between best and extreme hints.
	/// </summary>
	public int maxHintsAvailableForLevel = 0;
	
	/// <summary>
	/// Set by either rate button, so RateThisAppWasHidden redraws the pause menu only after the
	/// store page was opened from it; that handler clears it again.
	/// </summary>
	bool rateFromPause = false;
	/// <summary>
	/// Marks that the deluxe pack purchase was started from a hint menu;
	/// HandlePurchaseSucesfullEvent acts only while it is set and clears it afterwards.
	/// </summary>
	bool inAppForHint = false;

	/// <summary>
	/// Icon rows around the pause menu; showPauseIcons shows them, and the handlers that leave the
	/// pause menu hide them with a zero delay.
	/// </summary>
	public IconsContainerController iconsContainerControllerLeft;
	public IconsContainerController iconsContainerControllerRight;

	/// <summary>
	/// Raised at the end of showHint once a hint part has been drawn or created.
	/// </summary>
	public event Action HintLoaded;
	
	/// <summary>
	/// Raised from Update with the new price each time it changes outside a test run.
	/// </summary>
	public event Action<int> costChange;
	
	/// <summary>
	/// yesOnDestruction is raised after clearYes removes all constraints, noOnDestruction after
	/// clearCancel closes the confirmation.
	/// </summary>
	public event Action yesOnDestruction;
	public event Action noOnDestruction;
	
	/// <summary>
	/// Raised first thing in RunTestTUHandler, both when a test run starts and when it stops.
	/// </summary>
	public event Action runTestButtonHit;

	/// <summary>
	/// Raised near the end of Start after layout, before the touch handlers below are attached.
	/// </summary>
	public event Action ButtonsReady;
	
	/// <summary>
	/// Scheduled by Invoke 0.5 s after the TouchDown of most buttons, so
	/// engineUserInteraction.isButtonPressed stays true for about half a second after a press. Each
	/// touch schedules its own call: taps at 0.0 s and 0.3 s clear the flag at 0.5 s and again at
	/// 0.8 s. Invoke finds the method by name at run time, so a rename is not caught by the
	/// compiler.
	/// </summary>
	private void noButtonPressed()
	{
		engineUserInteraction.isButtonPressed = false;
	}
	
	/// <summary>
	/// Called once from Start. Keeps each button's y and z from the scene and sets only x relative
	/// to the left or right screen edge in world space, so the layout follows the screen width.
	/// </summary>
	void ArrangeButtons()
	{
		var eleFromBorder = 0;
		var dpi = Screen.dpi;
		// Physical width in centimetres: pixels divided by dots per inch gives inches, times 2.54.
		// A 1536-pixel screen at 264 dpi is about 14.8 cm and counts as a tablet; 640 pixels at
		// 326 dpi is about 5 cm. If dpi is 0 the float division gives infinity and the tablet
		// branch is taken.
		var screenWidthCm = Screen.width / dpi * 2.54f;
		var isTablet = screenWidthCm > 10 ? true : false;
		
		if (isTablet)
		{
			// On tablets left-side items move 7 units left and right-side items 7 units right: the
			// pause button lands at the left edge + 23 instead of + 30, the undo button at the
			// right edge - 23 instead of - 30.
			eleFromBorder = 7;	
		}

		// Screen corners converted through the GUI camera; only their x values are used.
		Vector3 bottomLeftCorner = guiCamera.ScreenToWorldPoint(new Vector3(0, 0, 0.0F));
		Vector3 bottomRightCorner = guiCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0.0F));
		Vector3 pos;

		pos = pauseBS.gameObject.transform.position;
		pauseBS.gameObject.transform.position = new Vector3(bottomLeftCorner.x + 30 - eleFromBorder, pos.y, pos.z);
		pos = runTestBS.gameObject.transform.position;
		runTestBS.gameObject.transform.position = new Vector3(bottomLeftCorner.x + 5 - eleFromBorder, pos.y, pos.z);
		pos = undoBS.gameObject.transform.position;
		undoBS.gameObject.transform.position = new Vector3(bottomRightCorner.x - 30 + eleFromBorder, pos.y, pos.z);
		pos = modeBS.gameObject.transform.position;
		// modeBS and stressBS are placed 500 units beyond the right edge, 493 on tablets.
		modeBS.gameObject.transform.position = new Vector3(bottomRightCorner.x + 500 - eleFromBorder, pos.y, pos.z);
		
		pos = helpButton.gameObject.transform.position;
		helpButton.gameObject.transform.position = new Vector3(bottomLeftCorner.x + 30 - eleFromBorder, pos.y, pos.z);
		
		pos = gridBS.gameObject.transform.position;
		gridBS.gameObject.transform.position = new Vector3(bottomLeftCorner.x + 30 - eleFromBorder, pos.y, pos.z);
		pos = clearAllBS.gameObject.transform.position;
		clearAllBS.gameObject.transform.position = new Vector3(bottomRightCorner.x - 5 + eleFromBorder, pos.y, pos.z);
		pos = stressBS.gameObject.transform.position;
		stressBS.gameObject.transform.position = new Vector3(bottomRightCorner.x + 500 - eleFromBorder, pos.y, pos.z);
		
		pos = mat1BS.gameObject.transform.position;
		mat1BS.gameObject.transform.position = new Vector3(bottomRightCorner.x - 30 + eleFromBorder, pos.y, pos.z);
		pos = mat2BS.gameObject.transform.position;
		mat2BS.gameObject.transform.position = new Vector3(bottomRightCorner.x - 30 + eleFromBorder, pos.y, pos.z);
		pos = mat3BS.gameObject.transform.position;
		mat3BS.gameObject.transform.position = new Vector3(bottomRightCorner.x - 30 + eleFromBorder, pos.y, pos.z);
		
		// The level label sits 100 units in from the right edge, 93 on tablets.
		pos = levelName.gameObject.transform.position;
		levelName.gameObject.transform.position = new Vector3(bottomRightCorner.x - 100 + eleFromBorder, pos.y, pos.z);

	}

	// Use this for initialization
	void Awake ()
	{
		// Awake runs before any Start method in the scene, so these calls happen first; hintHelper
		// is also set here and is therefore ready for any Start method.
		PluginManagerFacade.Instance.PerformOnGameplayStartedOperations();
		hintHelper = hintBS.gameObject.GetComponent<HintHelper>();
		// Matches the material sprites that Start sets, where mat1BS shows On.
		activeConstrainType = ConstraintType.Wood;
	}

	/// <summary>
	/// Called from OnDestroy; removes the purchase handler that Start added to the IAPManager
	/// singleton.
	/// </summary>
	void OnDelete()
	{
		IAPManager.Instance.PurchaseSuccessful -= HandlePurchaseSucesfullEvent;
	}
	
	/// <summary>
	/// Purchase callback from IAPManager. Acts only for "INAPP_DeluxePack" while inAppForHint is
	/// set; other products and purchases started elsewhere pass through untouched. It unlocks the
	/// next part by passing hintOnScene + 1 to MarkHintAsAvailable, closes both purchase menus and
	/// opens hintType2Menu half a second later.
	/// </summary>
	void HandlePurchaseSucesfullEvent (string arg1, string arg2)
	{
		if (arg1.Equals("INAPP_DeluxePack") && inAppForHint)
		{
			// Best or extreme choice, recomputed from LevelNameHelper rather than the cached
			// maximum. With 3 hints for the level, hintOnScene 1 and no stars, the best type is
			// chosen and part 2 is marked; once hintOnScene reaches 3 the extreme solution is
			// marked instead.
			if (hintOnScene < LevelNameHelper.HintAmountAvailableForLevel(LevelNameHelper.GetLevelNumber(Application.loadedLevelName)) && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
			{
				hintType = HintHelper.BEST_SOLUTION_SUFIX;
				hintBuildType = "build";
				HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene + 1);
				
				// The 0.5 s delay goes through Invoke, which finds ShowHintType2 by name.
				Invoke("ShowHintType2", 0.5f);
			}
			else
			{
				hintType = HintHelper.EXTREME_SOLUTION_SUFIX;
				hintBuildType = "build";
				HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene+1);
				
				Invoke("ShowHintType2", 0.5f);
			}
			
			// Both menus are closed because the purchase can start from either hintMenu or
			// hintMenu2.
			hintMenu2.SetActive(false);
			hintMenu.SetActive(false);
			inAppForHint = false;
		}
	}
		
	/// <summary>
	/// Only opens the popup; qualityCancelButton closes it.
	/// </summary>
	public void showQualityPopup()
	{
		qualitySetPopup.SetActive(true);
	}
		
	/// <summary>
	/// Opens the purchase menu used once at least one part has been shown. hintType is set to best
	/// here, but each unlock handler picks best or extreme again before marking a part. Icon_v1 is
	/// shown under the best-hint condition and Icon_v2 otherwise, and the free-video button is
	/// hidden while the plugin reports review mode. hideGUI at the end blocks the camera and
	/// building but leaves isUserInteractionEnabled as it was.
	/// </summary>
	public void showHintMenu()
	{
		hintMenu.SetActive(true);
		hintType = HintHelper.BEST_SOLUTION_SUFIX;
		// Activating recursively turns every child on, so the calls below decide which of them
		// stay visible.
		hintMenu.SetActiveRecursively(true);

		if (hintOnScene < maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
		{
            hintMenu.transform.FindChild("Icon_v1").gameObject.SetActive(true);
            hintMenu.transform.FindChild("Icon_v2").gameObject.SetActive(false);
		}
        else
        {
            hintMenu.transform.FindChild("Icon_v1").gameObject.SetActive(false);
            hintMenu.transform.FindChild("Icon_v2").gameObject.SetActive(true);
		}
        
        hintUse.gameObject.SetActive(true);
        hintGet25.gameObject.SetActive(true);

		if (!PluginManagerFacade.Instance.IsInReview())
        	hintFree.gameObject.SetActive(true);
        else
			hintFree.gameObject.SetActive(false);
		
        hintCancel.gameObject.SetActive(true);
        oldHint.gameObject.SetActive(true);

		hintTypeMenu.SetActive(false);
		Debug.Log(hintType);
		hideGUI();
	}
	
	/// <summary>
	/// Same layout logic as showHintMenu for hintMenu2, the menu used while hintOnScene is 0; there
	/// is no oldHint button to show here.
	/// </summary>
	public void showHintMenu2()
	{
		hintMenu2.SetActive(true);
		hintType = HintHelper.BEST_SOLUTION_SUFIX;
		hintMenu2.SetActiveRecursively(true);
		
		if (hintOnScene < maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
		{
            hintMenu2.transform.FindChild("Icon_v1").gameObject.SetActive(true);
            hintMenu2.transform.FindChild("Icon_v2").gameObject.SetActive(false);
		}
        else
        {
            hintMenu2.transform.FindChild("Icon_v1").gameObject.SetActive(false);
            hintMenu2.transform.FindChild("Icon_v2").gameObject.SetActive(true);
        }

        hintUse2.gameObject.SetActive(true);
        hintGet252.gameObject.SetActive(true);

		if (!PluginManagerFacade.Instance.IsInReview())
            hintFree2.gameObject.SetActive(true);
        else
            hintFree2.gameObject.SetActive(false);

        hintCancel2.gameObject.SetActive(true);

		hintTypeMenu.SetActive(false);
		Debug.Log(hintType);
		hideGUI();
	}
	
	/// <summary>
	/// Restores the per-level hint counter from PlayerPrefsMD5. The key joins "hintOnScene_", the
	/// level number and the mode's string form with no separator. showHint writes the same key only
	/// in its build paths, so ghost hints advance the counter for this session but not in storage.
	/// </summary>
	void setHintOnStart()
	{
		hintOnScene = PlayerPrefsMD5.GetInt("hintOnScene_" + ProgressController.currentlyPlayedLevel + "" + GameModeHelper.currentMode);
	}
	
	/// <summary>
	/// Handler for both the success and the fail rate events. It does nothing unless rateFromPause
	/// is set, and then rebuilds the pause menu as ShowPauseMenu does so the player comes back to
	/// it from the store page; unlike ShowPauseMenu it does not reset the hint colours outside the
	/// tutorial and does not hide moreGamesRight.
	/// </summary>
	void RateThisAppWasHidden() 
	{
		if (rateFromPause)
		{
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
			EngineUserInteraction.isUserInteractionEnabled = false;
			hideGUI();
			Invoke("showPauseIcons", 0.0f);
			pauseMenu.SetActiveRecursively(true);
			// Shows the number of the next part over the level's maximum: with hintOnScene 1 and 3
			// hints the label reads "2/3".
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").gameObject.GetComponent<exSpriteFont>().text = "" + (hintOnScene + 1) + "/" + maxHintsAvailableForLevel;

			// In the tutorial the best-hint entry is tinted grey at 0.6 and its collider is
			// disabled, so it cannot be tapped.
			if (Tutorial.isTutorialActive)
			{
				Color color;
				
				color = new Color();
				color.r = 0.6f;
				color.g = 0.6f;
				color.b = 0.6f;
				color.a = 1.0f;

				pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("Sprite").GetComponent<exSprite>().color = color;
				pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").GetComponent<exSpriteFont>().botColor = color;
				pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").GetComponent<exSpriteFont>().topColor = color;
				pauseMenu.transform.FindChild("best hint").collider.enabled = false;
				pauseMenu.transform.FindChild("best hint").FindChild("ver2").FindChild("Sprite").GetComponent<exSprite>().color = color;
			}
			
			// hintOnScene + 1 <= max is the same test as hintOnScene < max; ver1 offers the next
			// best part, ver2 the other version.
			if (hintOnScene + 1 <= maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
			{
                pauseMenu.transform.FindChild("best hint").FindChild("ver1").gameObject.SetActive(true);
                pauseMenu.transform.FindChild("best hint").FindChild("ver2").gameObject.SetActive(false);
			}
            else
            {
                pauseMenu.transform.FindChild("best hint").FindChild("ver1").gameObject.SetActive(false);
                pauseMenu.transform.FindChild("best hint").FindChild("ver2").gameObject.SetActive(true);
			}


			// A remote parameter value of "0" or empty, or a non-zero GameRated flag, selects the
			// plain rate button; otherwise the reward version shows the parameter's text
			// upper-cased.
			if ((PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).Equals("0") || (PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).Equals(string.Empty) || !(PlayerPrefsMD5.GetInt("GameRated") == 0))
			{
                rateButton_v1.gameObject.SetActive(true);
                rateButton_v2.gameObject.SetActive(false);
			}
            else
            {
                rateButton_v1.gameObject.SetActive(false);
                rateButton_v2.gameObject.SetActive(true);

				// Only an exact "1" gets the singular wording; a value of "3" reads "RATE ME - GET
				// 3 FREE HINTS".
				if ((PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).Equals("1") )
				{
					rateButton_v2.transform.FindChild("Label").GetComponent<exSpriteFont>().text = "RATE ME - GET " + (PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).ToUpper() + " FREE HINT";
				}
				else
					rateButton_v2.transform.FindChild("Label").GetComponent<exSpriteFont>().text = "RATE ME - GET " + (PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).ToUpper() + " FREE HINTS";

			}

			// Review mode overrides the choice above and hides both rate buttons; otherwise the
			// icon rows are shown again, in addition to the deferred call made earlier.
			if (PluginManagerFacade.Instance.IsInReview())
			{
                rateButton_v1.gameObject.SetActive(false);
                rateButton_v2.gameObject.SetActive(false);
			}
            else
                showPauseIcons();

			rateFromPause = false;
		}
	}
	
	/// <summary>
	/// Displays Hint when hint button on scene is clicked
	/// </summary>
	public void showHintButtonHandler()
	{
		// Records the gameplay screen as the origin, so the cancel buttons return to the HUD;
		// hintBestTypePause overwrites this right after calling the handler.
		lastHintScreen = "game";
		
		// A second tap while a ghost hint is visible only hides it and clears the flag; no menu
		// opens.
		if (ghostHintShown)
		{
			hintHelper.HideHint();
			ghostHintShown = false;
		}
		else
		{
			// Editing is enabled before the menus open; showHintMenu and showHintMenu2 disable
			// building again through hideGUI.
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
			
			Debug.Log(hintOnScene); Debug.Log(maxHintsAvailableForLevel); Debug.Log(ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode));
			
			// Best-solution branch, taken while parts remain and the level has no star yet. The
			// next part is usable when the count from IsHintAvailable reaches hintOnScene + 1 or
			// the freeHints preference is non-zero; otherwise a purchase menu opens. With
			// hintOnScene 1 and IsHintAvailable returning 2, 2 <= 2 holds and hintType2Menu opens
			// directly; with a return of 1 hintMenu opens.
			if (hintOnScene < maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
			{
				if (hintOnScene + 1 <= HintHelper.IsHintAvailable(ProgressController.currentlyPlayedLevel, HintHelper.BEST_SOLUTION_SUFIX, GameModeHelper.currentMode) || PlayerPrefsMD5.GetInt("freeHints") != 0)
				{
					Debug.Log("tu1");
					hintType = HintHelper.BEST_SOLUTION_SUFIX;
					hintBuildType = "build";
					ShowHintType2();
				}			
				else
				{
					// hintMenu2 is the first-hint purchase menu; hintMenu adds the old-hint button
					// for later parts.
					if(hintOnScene == 0)
					{
						showHintMenu2();
					}
					else
					{
						showHintMenu();
					}
					
					lastHintScreen = "game";
				}
			}
			else
			{
				Debug.Log(hintOnScene + " " + HintHelper.IsHintAvailable(ProgressController.currentlyPlayedLevel, HintHelper.EXTREME_SOLUTION_SUFIX, GameModeHelper.currentMode));
				
				// Extreme-solution branch: usable when IsHintAvailable for the extreme type
				// returns exactly 1 or freeHints is positive.
				if (HintHelper.IsHintAvailable(ProgressController.currentlyPlayedLevel, HintHelper.EXTREME_SOLUTION_SUFIX, GameModeHelper.currentMode) == 1 || PlayerPrefsMD5.GetInt("freeHints") > 0)
				{
					Debug.Log("tu1");
					hintType = HintHelper.EXTREME_SOLUTION_SUFIX;
					hintBuildType = "build";
					ShowHintType2();
				}			
				else
				{
					if(hintOnScene == 0)
					{
						showHintMenu2();
					}
					else
					{
						showHintMenu();
					}
					
					lastHintScreen = "game";
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the build/ghost choice. Called directly when a part is already unlocked and through a
	/// 0.5 s Invoke after a purchase or video unlock.
	/// </summary>
	void ShowHintType2()
	{
		hintType2Menu.SetActive(true);
	}
	
	/// <summary>
	/// Video failure callback. vidForHint limits it to videos started from the free-hint buttons;
	/// it then freezes editing behind videoErrorPopup and clears the flag, so later video events
	/// are ignored here until the next free-hint request.
	/// </summary>
	void videoFailEvent()
	{
		if(vidForHint)
		{
			Debug.Log("fail");
			hintTypeMenu.SetActive(false);
			videoErrorPopup.SetActive(true);
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
			EngineUserInteraction.isUserInteractionEnabled = false;
			vidForHint = false;
		}
	}
	
	/// <summary>
	/// Video success callback; unlocks and opens the next part the same way
	/// HandlePurchaseSucesfullEvent does, guarded by vidForHint instead of inAppForHint.
	/// </summary>
	void videoSuccessEvent()
	{
		if(vidForHint){
			if (hintOnScene < LevelNameHelper.HintAmountAvailableForLevel(LevelNameHelper.GetLevelNumber(Application.loadedLevelName)) && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
			{
				hintType = HintHelper.BEST_SOLUTION_SUFIX;
				hintBuildType = "build";
				HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene + 1);
				
				Invoke("ShowHintType2", 0.5f);
			}
			else
			{
				hintType = HintHelper.EXTREME_SOLUTION_SUFIX;
				hintBuildType = "build";
				HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene+1);
				
				Invoke("ShowHintType2", 0.5f);
			}
			
			hintMenu2.SetActive(false);
			hintMenu.SetActive(false);
			vidForHint = false;
		}
	}
	
	void OnDestroy()
	{
		// Removes this instance's handlers from the static rating, video and coin events so a
		// destroyed GUI is not called after the scene unloads.
		PluginManager.RateThisAppFailEvent -= RateThisAppWasHidden;
		PluginManager.RateThisAppSuccessEvent -= RateThisAppWasHidden;
		
		PluginManagerFacade.Instance.FailWhileWathchingVideoEvent -= videoFailEvent;
		PluginManagerFacade.Instance.VideoWatchedWithSuccessEvent -= videoSuccessEvent;
		CoinsManager.Instance.NumberOfCoinsChanged -= coinsChangedHandler;
		OnDelete();
	}
	
	/// <summary>
	/// Runs 0.1 s after Start. On level 7 it highlights the cable button and on level 15 the steel
	/// button, once per player, using the PlayerPrefsMD5 flags that newMaterialOK sets. The button
	/// moves 20 units to lower z, its scale is saved in startScale, and iTween ping-pongs the scale
	/// between that value and twice it, 0.5 s each way, until newMaterialOK stops the tween, adds
	/// the 20 back and restores the scale. Editing stays frozen while the popup is open.
	/// </summary>
	void PulseButton()
	{
		if(ProgressController.currentlyPlayedLevel == 7 && PlayerPrefsMD5.GetInt("level7NewMaterialShown") == 0)
		{
			mat3BS.gameObject.transform.position = new Vector3(mat3BS.gameObject.transform.position.x, mat3BS.gameObject.transform.position.y, mat3BS.gameObject.transform.position.z - 20);
			startScale = mat3BS.gameObject.transform.localScale;
			
			iTween.ScaleTo(mat3BS.gameObject, iTween.Hash("name", "pulsing", "scale", startScale * 2, "time", 0.5f, "easetype", "linear", "looptype", "pingpong"));
			newMaterialPopup.SetActive(true);
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
			EngineUserInteraction.isUserInteractionEnabled = false;
		}
		else if(ProgressController.currentlyPlayedLevel == 15 && PlayerPrefsMD5.GetInt("level15NewMaterialShown") == 0)
		{
			mat2BS.gameObject.transform.position = new Vector3(mat2BS.gameObject.transform.position.x, mat2BS.gameObject.transform.position.y, mat2BS.gameObject.transform.position.z - 20);
			startScale = mat2BS.gameObject.transform.localScale;
			
			iTween.ScaleTo(mat2BS.gameObject, iTween.Hash("name", "pulsing", "scale", startScale * 2, "time", 0.5f, "easetype", "linear", "looptype", "pingpong"));
			newMaterialPopup.SetActive(true);
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
			EngineUserInteraction.isUserInteractionEnabled = false;
		}
		else
		{
			// Any other level, or a flag already set, keeps the popup closed.
			newMaterialPopup.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the icon rows around the pause menu, animated over 0.25 s, or hides their parents
	/// while in review.
	/// </summary>
	void showPauseIcons()
	{
        if (!PluginManagerFacade.Instance.IsInReview())
        {
            iconsContainerControllerLeft.transform.parent.gameObject.SetActive(true);
            iconsContainerControllerRight.transform.parent.gameObject.SetActive(true);

            iconsContainerControllerLeft.ShowIcons(0.25f);
            iconsContainerControllerRight.ShowIcons(0.25f);
	}
		else
	{
            iconsContainerControllerLeft.transform.parent.gameObject.SetActive(false);
            iconsContainerControllerRight.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Opens the pause menu: freezes editing, hides the HUD, then activates every pause child
	/// recursively before choosing which best-hint version and rate button stay visible.
	/// </summary>
	void ShowPauseMenu()
	{
		EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
		EngineUserInteraction.isUserInteractionEnabled = false;
		hideGUI();
		// Invoke with a zero delay still defers showPauseIcons until after this method returns.
		Invoke("showPauseIcons", 0.0f);
		pauseMenu.SetActiveRecursively(true);
		pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").gameObject.GetComponent<exSpriteFont>().text = "" + (hintOnScene + 1) + "/" + maxHintsAvailableForLevel;

		if (Tutorial.isTutorialActive)
		{
			Color color;
			
			color = new Color();
			color.r = 0.6f;
			color.g = 0.6f;
			color.b = 0.6f;
			color.a = 1.0f;
			
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("Sprite").GetComponent<exSprite>().color = color;
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").GetComponent<exSpriteFont>().botColor = color;
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").GetComponent<exSpriteFont>().topColor = color;
			pauseMenu.transform.FindChild("best hint").collider.enabled = false;
			pauseMenu.transform.FindChild("best hint").FindChild("ver2").FindChild("Sprite").GetComponent<exSprite>().color = color;
		}
		else
		{
			// Outside the tutorial the entry is reset to white with its collider on, undoing the
			// tutorial's grey tint.
			Color color;
			
			color = new Color();
			color.r = 1.0f;
			color.g = 1.0f;
			color.b = 1.0f;
			color.a = 1.0f;
			
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("Sprite").GetComponent<exSprite>().color = color;
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").GetComponent<exSpriteFont>().botColor = color;
			pauseMenu.transform.FindChild("best hint").FindChild("ver1").FindChild("label").GetComponent<exSpriteFont>().topColor = color;
			pauseMenu.transform.FindChild("best hint").collider.enabled = true;
			pauseMenu.transform.FindChild("best hint").FindChild("ver2").FindChild("Sprite").GetComponent<exSprite>().color = color;
		}
		
		if (hintOnScene + 1 <= maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
		{
            pauseMenu.transform.FindChild("best hint").FindChild("ver1").gameObject.SetActive(true);
            pauseMenu.transform.FindChild("best hint").FindChild("ver2").gameObject.SetActive(false);
		}
        else
        {
            pauseMenu.transform.FindChild("best hint").FindChild("ver1").gameObject.SetActive(false);
            pauseMenu.transform.FindChild("best hint").FindChild("ver2").gameObject.SetActive(true);
		}

		// Same rate-button choice as in RateThisAppWasHidden.
		if ((PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).Equals("0") || (PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).Equals(string.Empty) || PlayerPrefsMD5.GetInt("GameRated") != 0)
		{
            rateButton_v1.gameObject.SetActive(true);
            rateButton_v2.gameObject.SetActive(false);
		}
        else
        {
            rateButton_v1.gameObject.SetActive(false);
            rateButton_v2.gameObject.SetActive(true);

			if ((PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).Equals("1") )
			{
				rateButton_v2.transform.FindChild("Label").GetComponent<exSpriteFont>().text = "RATE ME - GET " + (PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).ToUpper() + " FREE HINT";
			}
            	else
				rateButton_v2.transform.FindChild("Label").GetComponent<exSpriteFont>().text = "RATE ME - GET " + (PluginManager.GetRemoteParameter("rateMe_hint_hintAmount")).ToUpper() + " FREE HINTS";
		}

		// In review both rate buttons and moreGamesRight are hidden.
		if (PluginManagerFacade.Instance.IsInReview())
		{
            rateButton_v1.gameObject.SetActive(false);
            rateButton_v2.gameObject.SetActive(false);
			moreGamesRight.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Registered for both outcomes of the rating dialog; OnDestroy removes both.
		PluginManager.RateThisAppFailEvent += RateThisAppWasHidden;
		PluginManager.RateThisAppSuccessEvent += RateThisAppWasHidden;

		// The maximum must be known before setHintOnStart, the hint button label and the menus use
		// it.
		maxHintsAvailableForLevel = LevelNameHelper.HintAmountAvailableForLevel(LevelNameHelper.GetLevelNumber(Application.loadedLevelName));
		setHintOnStart();
		
		this.hintCoins.text = "" + CoinsManager.Instance.NumberOfCoins;
		this.hintCoins2.text = "" + CoinsManager.Instance.NumberOfCoins;
		
		// Tutorial.isTutorialActive is static and survives scene loads, so it is turned off here
		// when the scene has no active "Tutorial" object.
		if (GameObject.Find("Tutorial") == null)
		{
			Tutorial.isTutorialActive = false;
		}
		
		this.hintInfoMenu.SetActive(false);
		
		// enable interaction
		EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
		EngineUserInteraction.isUserInteractionEnabled = true;

		hintTypeMenu.SetActive(false);

		// One end screen per level, loaded from Resources; the instance is handed to
		// ProgressController and FailColliderScript further down and then deactivated.
		GameObject endScreen = (GameObject)Instantiate(Resources.Load("EndScreen"));
		endGameGui = endScreen.GetComponent<EndGameGUI>();
		
		hintType2Menu.SetActive(false);
		
		// Default for startScale; PulseButton overwrites it with the scale of the button it
		// pulses.
		startScale = mat3BS.gameObject.transform.localScale;
		Invoke("PulseButton", 0.1f);
		
		ThreeStarsSolution.SetActive(false);

		// Hint button label: with 3 hints and hintOnScene 0 it reads "HINT 1/3". After the last
		// best part, or on a level with stars, ver2 is shown with its second child active. In the
		// tutorial the button is hidden.
		if (!Tutorial.isTutorialActive)
		{
			if (hintOnScene + 1 <= maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
			{
				hintBS.transform.FindChild("ver1").gameObject.SetActive(true);
				hintBS.transform.FindChild("ver1").FindChild("label").gameObject.GetComponent<exSpriteFont>().text = "HINT " + (hintOnScene + 1) + "/" + maxHintsAvailableForLevel;
				hintBS.transform.FindChild("ver2").gameObject.SetActive(false);
			}
     	    else
	  		{
				hintBS.transform.FindChild("ver1").gameObject.SetActive(false);
				hintBS.transform.FindChild("ver2").gameObject.SetActive(true);
				
				hintBS.transform.FindChild("ver2").GetChild(1).gameObject.SetActive(true);
			}
		}
        else
			hintBS.gameObject.SetActive(false);

		// Initial material sprites match wood being selected.
		mat1BS.transform.FindChild("Off").gameObject.SetActive(false);
		mat1BS.transform.FindChild("On").gameObject.SetActive(true);

		mat2BS.transform.FindChild("Off").gameObject.SetActive(true);
		mat2BS.transform.FindChild("On").gameObject.SetActive(false);

		mat3BS.transform.FindChild("Off").gameObject.SetActive(true);
		mat3BS.transform.FindChild("On").gameObject.SetActive(false);

		// On levels without steel the button shows its Off sprite tinted grey at 0.6, and a tap
		// opens the matNovAv notice; the cable block below does the same for mat3BS.
		if(LevelNameHelper.levels[Application.loadedLevelName].steelAvailable)
		{
			mat2BS.gameObject.SetActive(true);
		}
		else
		{
			Color color;
			
			color = new Color();
			color.r = 0.6f;
			color.g = 0.6f;
			color.b = 0.6f;
			color.a = 1.0f;
						
			mat2BS.transform.FindChild("On").transform.gameObject.SetActive(false);
			mat2BS.transform.FindChild("Off").transform.gameObject.SetActive(true);
			
			mat2BS.transform.FindChild("Off").GetComponent<exSprite>().color = color;
			mat2BS.transform.FindChild("Off").transform.FindChild("Sprite").GetComponent<exSprite>().color = color;
		}
		
		if(LevelNameHelper.levels[Application.loadedLevelName].cablesAvailable)
		{
			mat3BS.gameObject.SetActive(true);
		}
		else
		{
			Color color;
			
			color = new Color();
			color.r = 0.6f;
			color.g = 0.6f;
			color.b = 0.6f;
			color.a = 1.0f;
			
			mat3BS.transform.FindChild("On").transform.gameObject.SetActive(false);
			mat3BS.transform.FindChild("Off").transform.gameObject.SetActive(true);
			
			mat3BS.transform.FindChild("Off").GetComponent<exSprite>().color = color;
			mat3BS.transform.FindChild("Off").transform.FindChild("Sprite").GetComponent<exSprite>().color = color;
		}

        // Cached for the star count and the restart command used by the three-star and video-error
        // handlers.
        progresController = GameObject.Find("Finish").GetComponent<ProgressController>();
		ucsm = Refs.UnderConstructionSpritesManager;
		ShowChooseMaterialMenu();
		levelName.text = "LEVEL " + ProgressController.currentlyPlayedLevel;
		pauseMenu.SetActiveRecursively(false);
		modeBS.gameObject.transform.FindChild("BuildMode").gameObject.SetActiveRecursively(true);
		modeBS.gameObject.transform.FindChild("DestroMode").gameObject.SetActiveRecursively(false);
		runTestBS.gameObject.transform.FindChild("BackToEdit").gameObject.SetActiveRecursively(false);

		clearMenu.SetActiveRecursively(false);
		
		// add camera position script
		Camera.mainCamera.gameObject.AddComponent("CameraPosition");
		
		// instantiate and persist music
        GameObject music = GameObject.Find("Music(Clone)");
		// Unity names instantiated copies with a "(Clone)" suffix, so a music object carried over
		// from an earlier scene is reused instead of duplicated; DontDestroyOnLoad keeps it alive
		// across scene loads.
		if(music == null)
		{
			music = (GameObject)Instantiate(Resources.Load("Music"));
		}
		DontDestroyOnLoad(music);
		
		// set current grid state on start
		gridState = PlayerPrefsMD5.GetInt("gridState");
		
		// Applies the stored grid state, replacing the field's initial 4: 0 hides the grid, 1 to 4
		// show it with alpha 0, 0.2, 0.4 and 0.6, and 5 hides the grid with the GridOn sprite. A
		// stored value outside 0 to 5 matches no branch and leaves the grid as the scene set it.
		if(gridState == 0)
		{
			myGridGO.SetActive(false);
			Color c = myGridGO.renderer.materials[0].color;
			c.a = 0;
			myGridGO.renderer.materials[0].color = c;
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
		}
		else if(gridState == 1)
		{
			myGridGO.SetActive(true);
			Color c = myGridGO.renderer.materials[0].color;
			c.a = 0;
			myGridGO.renderer.materials[0].color = c;
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
		}
		else if(gridState == 2)
		{
			myGridGO.SetActive(true);
			Color c = myGridGO.renderer.materials[0].color;
			c.a = 0.2f;
			myGridGO.renderer.materials[0].color = c;
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
		}
		else if(gridState == 3)
		{
			myGridGO.SetActive(true);
			Color c = myGridGO.renderer.materials[0].color;
			c.a = 0.4f;
			myGridGO.renderer.materials[0].color = c;
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
		}
		else if(gridState == 4)
		{
			myGridGO.SetActive(true);
			Color c = myGridGO.renderer.materials[0].color;
			c.a = 0.6f;
			myGridGO.renderer.materials[0].color = c;
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
		}
		else if(gridState == 5)
		{
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(true);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(false);
			
			myGridGO.SetActive(false);
		}
		
		// Levels 13 and 19 open newWorldPopup each time they load and freeze editing until
		// newWorldOK.
		if(ProgressController.currentlyPlayedLevel == 13 || ProgressController.currentlyPlayedLevel == 19){
			newWorldPopup.SetActive(true);
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
			EngineUserInteraction.isUserInteractionEnabled = false;
		} else {
			newWorldPopup.SetActive(false);
		}
		
		// Activating recursively turns on both grid sprites and GridOff is then turned off, so the
		// button starts with GridOn visible whichever state was loaded.
		gridBS.gameObject.SetActiveRecursively(true);
		gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActiveRecursively(false);
		// Help texts are created hidden and given references to the HUD buttons; ArrangeTexts runs
		// after ArrangeButtons has moved those buttons.
		helpTextsGO = Instantiate(Resources.Load("HelpTexts")) as GameObject;
		HelpTexts ht = helpTextsGO.GetComponent<HelpTexts>();
		ht.clearAllBS = clearAllBS.gameObject;
		ht.hintBS = helpButton.gameObject;
		ht.gridBS = gridBS.gameObject;
		ht.hintBS = hintBS.gameObject;
		ht.mainMenuBS = pauseBS.gameObject;
		ht.budgetBS = starBar.gameObject;
		ht.testBS = runTestBS.gameObject;
		ht.undoBS = undoBS.gameObject;
		ht.modeBS = modeBS.gameObject;
		ht.materialBS = mat1BS.gameObject;

		helpTextsGO.SetActive(false);

		hintMenu.SetActiveRecursively(false);
		
        // Reset so the next Update rewrites the cost label.
        bridgeCost = -100;
		
		ArrangeButtons();
		ht.ArrangeTexts();

        costLabel.GetComponent<exSpriteFont>().text = "";

		// The stress toggle appears only during test runs.
		stressBS.gameObject.SetActiveRecursively(false);
		
		GameObject.Find("Finish").GetComponent<ProgressController>().endScreen = endScreen;
		GameObject.Find("FailCollider").GetComponent<FailColliderScript>().endScreen = endScreen;
		
		endScreen.SetActive(false);

		helpButton.gameObject.SetActiveRecursively(true);

		// Listeners see the buttons laid out, but none of the touch handlers below are attached
		// yet.
		if (ButtonsReady != null)
		{
			ButtonsReady();
		}
		
		#region Event
		
		// The handler ignores its argument and re-reads NumberOfCoins for both labels.
		coinsChangedHandler = (obj) => { hintCoins.text = "" + CoinsManager.Instance.NumberOfCoins; hintCoins2.text = "" + CoinsManager.Instance.NumberOfCoins; };
		CoinsManager.Instance.NumberOfCoinsChanged += coinsChangedHandler;
		
		PluginManagerFacade.Instance.FailWhileWathchingVideoEvent += videoFailEvent;
		PluginManagerFacade.Instance.VideoWatchedWithSuccessEvent += videoSuccessEvent;
		
		IAPManager.Instance.PurchaseSuccessful += HandlePurchaseSucesfullEvent;
		
		qualityCancelButton.TouchUpInside += (GameObject go) => 
		{ 
			qualitySetPopup.SetActive(false);
		};

		
		newWorldOK.TouchUpInside += (GameObject go) => 
		{ 
			newWorldPopup.SetActive(false);
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
		};
		
		// Leaving the pause menu for the info screen hides the icon rows at once; the info cancel
		// handler shows them again.
		hintInfoPauseBS.TouchUpInside += (GameObject go) => {
			pauseMenu.SetActive(false);
			hintInfoMenu.SetActive(true);
			lastInfoScreen = "pause";
			
			iconsContainerControllerLeft.HideIcons(0);
        	iconsContainerControllerRight.HideIcons(0);
		};

		hintInfo2BS.TouchUpInside += (GameObject go) => {
			hintTypeMenu.SetActive(false);
			hintInfoMenu.SetActive(true);
			lastInfoScreen = "hint";
		};
	
		hintInfoBS.TouchUpInside += (GameObject go) => {
			hintTypeMenu.SetActive(false);
			hintInfoMenu.SetActive(true);
			lastInfoScreen = "hint";
		};
		
		hintInfoCancelBS.TouchUpInside += (GameObject go) => {

			// Returns to the screen recorded in lastInfoScreen; the pause route also re-shows the
			// icon rows.
			if(lastInfoScreen.Equals("hint"))
			{
				hintInfoMenu.SetActive(false);
				hintTypeMenu.SetActive(true);
			}
			else
			{
				hintInfoMenu.SetActive(false);
				pauseMenu.SetActive(true);

				Invoke("showPauseIcons", 0.0f);
			}
		};
		
		// The ghost and build buttons differ only in hintBuildType, which must be set before
		// showHint reads it. When the flow started at the end screen, endGameGui is restarted
		// first.
		hintGhostBS.TouchUpInside += (GameObject go) => 
		{ 
			// set hint build type to ghost before showing hint
			hintBuildType = "ghost";
			
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
			
			showGUI();
			
			if(lastHintScreen.Equals("end"))
			{
				endGameGui.restart();
			}
			
			showHint();
			hintType2Menu.SetActive(false);
		};
		
		hintBuildBS.TouchUpInside += (GameObject go) => 
		{ 
			// set hint build type to build before showing hint
			hintBuildType = "build";
			
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
			
			showGUI();
			
			if(lastHintScreen.Equals("end"))
			{
				endGameGui.restart();
			}
			
			showHint();
			hintType2Menu.SetActive(false);
		};
		
		matNovAvCancel.TouchUpInside += (GameObject go) => 
		{ 
			matNovAv.SetActive(false);
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
		};
		
		// Persists the shown flag for level 7 or 15, stops the pulse, moves the button back 20
		// units on z, restores startScale and re-enables editing.
		newMaterialOK.TouchUpInside += (GameObject go) => 
		{ 
			newMaterialPopup.SetActive(false);
			
			if(ProgressController.currentlyPlayedLevel == 7)
			{
				PlayerPrefsMD5.SetInt("level7NewMaterialShown", 1);
				iTween.Stop(mat3BS.gameObject);
				mat3BS.gameObject.transform.position = new Vector3(mat3BS.gameObject.transform.position.x, mat3BS.gameObject.transform.position.y, mat3BS.gameObject.transform.position.z + 20);
				mat3BS.transform.localScale = startScale;
				EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
				EngineUserInteraction.isUserInteractionEnabled = true;
			}
			if(ProgressController.currentlyPlayedLevel == 15)
			{
				PlayerPrefsMD5.SetInt("level15NewMaterialShown", 1);
				iTween.Stop(mat2BS.gameObject);
				mat2BS.gameObject.transform.position = new Vector3(mat2BS.gameObject.transform.position.x, mat2BS.gameObject.transform.position.y, mat2BS.gameObject.transform.position.z + 20);
				mat2BS.transform.localScale = startScale;
				EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
				EngineUserInteraction.isUserInteractionEnabled = true;
			}
		};
		
		// Closing the three-star dialog hands the current star count to the end-game GUI, which
		// decides whether to show its popup.
		ThreeStarsSolutionCancel.TouchUpInside += (GameObject go) => { 
			ThreeStarsSolution.SetActive(false);
			
			endGameGui.TryShowEndPopup(progresController.starNumber);
		};
		
		ThreeStarsSolutionYes.TouchUpInside += (GameObject go) => { 
			// The run has hidden any ghost hint; the restart drops it, so the hint handler below
			// opens the hint menu instead of toggling the ghost.
			ghostHintShown = false;
			progresController.restartLevelCommand();
			ThreeStarsSolution.SetActive(false);
			showHintButtonHandler();
		};
		
		// Sets rateFromPause before leaving for the store; the rate callbacks then rebuild the
		// pause menu.
		rateButton_v1.TouchUpInside += (GameObject go) => { 
			rateFromPause = true;
			PluginManager.DisplayAppInStore(PluginManager.GetLocalParameter("appId"));
		};
		
		rateButton_v2.TouchUpInside += (GameObject go) => { 
			rateFromPause = true;
			PluginManager.DisplayAppInStore(PluginManager.GetLocalParameter("appId"));
		};
		
		// Stores the level number minus one, 4 while playing level 5, sets quitToLevels before and
		// after the plugin's hide operations, then leaves through the ProgressController on
		// "Finish".
		backToLevels.TouchUpInside += (GameObject go) => { 
			
			iconsContainerControllerLeft.HideIcons(0);
            iconsContainerControllerRight.HideIcons(0);
			
			EndGameGUI.quitToLevels = true;
			EndGameGUI.playedLevel = ProgressController.currentlyPlayedLevel - 1;
			PluginManagerFacade.Instance.PerformOnSuccessOrFailMenuHideOpertaions(false);
			EndGameGUI.quitToLevels = true;
			GameObject.Find("Finish").GetComponent<ProgressController>().mainMenuCommand();
		};
		
		restartLevel.TouchUpInside += (GameObject go) => { 
			
			iconsContainerControllerLeft.HideIcons(0);
            iconsContainerControllerRight.HideIcons(0);
			
			PluginManagerFacade.Instance.PerformOnSuccessOrFailMenuHideOpertaions(true);
			
			engineUserInteraction.blockCamera(false);
			
			// levelBinding is indexed from zero: level 5 reloads levelBinding[4]. The hide
			// operations get true here, where backToLevels passes false.
			Loading.LoadLevel(LevelNameHelper.levelBinding[ProgressController.currentlyPlayedLevel - 1]);
		};
		
		// wood build button
		mat1BS.TouchUpInside += (GameObject go) => { 
			// The choice is stored in activeConstrainType; ShowChooseMaterialMenu then swaps the
			// On and Off sprites to match.
			activeConstrainType = ConstraintType.Wood;
			ShowChooseMaterialMenu();
		};
		
		// steel build button
		mat2BS.TouchUpInside += (GameObject go) => { 
			
			// Availability is checked again on every tap. A locked material opens matNovAv with
			// the steel icon and label, activating each child by path, and freezes editing until
			// matNovAvCancel.
			if (LevelNameHelper.levels[Application.loadedLevelName].steelAvailable)
			{
				activeConstrainType = ConstraintType.Steel;
				ShowChooseMaterialMenu();
			}
			else
			{
				matNovAv.SetActive(true);
				matNovAv.transform.FindChild("Background").gameObject.SetActive(true);
				matNovAv.transform.FindChild("MenuBackground").gameObject.SetActive(true);
				matNovAv.transform.FindChild("label").gameObject.SetActive(true);
				matNovAv.transform.FindChild("cancel").gameObject.SetActive(true);
				matNovAv.transform.FindChild("cancel").FindChild("SpriteObject").gameObject.SetActive(true);

				matNovAv.transform.FindChild("label").GetComponent<exSpriteFont>().text = "STEEL IS NOT\nAVAILABLE YET";
				
				matNovAv.transform.FindChild("Mat2").gameObject.SetActive(true);
				matNovAv.transform.FindChild("Mat2").FindChild("Off").gameObject.SetActive(true);
				matNovAv.transform.FindChild("Mat2").FindChild("Off").FindChild("Sprite").gameObject.SetActive(true);
				matNovAv.transform.FindChild("Mat3").gameObject.SetActive(false);
				
				EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
				EngineUserInteraction.isUserInteractionEnabled = false;
			}
		};
		
		
		mat3BS.TouchUpInside += (GameObject go) => { 
			// Cable counterpart of the steel handler: selects SteelCable, or shows the notice with
			// the Mat3 icon.
			if (LevelNameHelper.levels[Application.loadedLevelName].cablesAvailable)
			{
				activeConstrainType = ConstraintType.SteelCable;
				ShowChooseMaterialMenu();
			}
			else
			{
				matNovAv.SetActive(true);
				matNovAv.transform.FindChild("Background").gameObject.SetActive(true);
				matNovAv.transform.FindChild("MenuBackground").gameObject.SetActive(true);
				matNovAv.transform.FindChild("label").gameObject.SetActive(true);
				matNovAv.transform.FindChild("cancel").gameObject.SetActive(true);
				matNovAv.transform.FindChild("cancel").FindChild("SpriteObject").gameObject.SetActive(true);
				
				matNovAv.transform.FindChild("label").GetComponent<exSpriteFont>().text = "CABLE IS NOT\nAVAILABLE YET";
				
				matNovAv.transform.FindChild("Mat2").gameObject.SetActive(false);
				matNovAv.transform.FindChild("Mat3").gameObject.SetActive(true);
				matNovAv.transform.FindChild("Mat3").FindChild("Off").gameObject.SetActive(true);
				matNovAv.transform.FindChild("Mat3").FindChild("Off").FindChild("Sprite").gameObject.SetActive(true);
				
				EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
				EngineUserInteraction.isUserInteractionEnabled = false;
			}
		}; 
		
		// Pattern repeated for most buttons: TouchDown marks a press on engineUserInteraction and
		// schedules noButtonPressed 0.5 s later to clear it.
		pauseBS.TouchDown += (GameObject go) => { 
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		
		
		// pause button
		pauseBS.TouchUpInside += (GameObject go) => { 
			ShowPauseMenu();
		}; 
		
		resumeBS.TouchDown += (GameObject go) => { 
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		
		
		// resume button
		resumeBS.TouchUpInside += (GameObject go) => { 
			// enable engine user interactions
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			// Resume re-enables editing; in the tutorial only the pause menu is closed and the
			// pause button and camera restored instead of the full showGUI.
			EngineUserInteraction.isUserInteractionEnabled = true;
			
			iconsContainerControllerLeft.HideIcons(0);
	        iconsContainerControllerRight.HideIcons(0);
			
			if (Tutorial.isTutorialActive)
			{
				pauseMenu.SetActive(false);
				EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
				pauseBS.gameObject.SetActive(true);
				engineUserInteraction.blockCamera(false);
			}
			else
			{
				showGUI();
			}
		}; 
		
		backToMenuBS.TouchDown += (GameObject go) => { 
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		
		
		// back to menu button
		backToMenuBS.TouchUpInside += (GameObject go) => { 
			// The current bridge is saved under the scene name, "Mode" and the mode's integer
			// value before the menu scene loads.
			iconsContainerControllerLeft.HideIcons(0);
            iconsContainerControllerRight.HideIcons(0);
			
			// save current solution
			Globals.engine.bridge.SaveToPlayerPrefsMD5(Application.loadedLevelName + "Mode" + (int)(GameModeHelper.currentMode));
			
			Loading.LoadLevel("menu");
		}; 
		
		// undo button
		undoBS.TouchUpInside += (GameObject go) => { 
			// Undo is forwarded with no GUI change.
			engineUserInteraction.Undo();
		}; 
		
		// run test button
		runTestBS.TouchDown += (GameObject go) => { 
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		
		
		// run test button
		runTestBS.TouchUpInside += RunTestTUHandler;
		
		// toggle grid
		gridBS.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		gridBS.TouchUpInside += (GameObject go) => { 
			// Each tap advances the grid one state. From 0 the grid becomes visible at alpha 0 and
			// the state becomes 1; from 1 to 4 the alpha rises by 0.2 from the material's current
			// value, so it goes 0.2, 0.4, 0.6 and then 0.8 at state 5; from 5 the alpha resets to
			// 0, the grid is hidden and the state returns to 0. Every step stores the state under
			// "gridState".
			if(gridState == 0)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
				gridState++;
				PlayerPrefsMD5.SetInt("gridState", gridState);
			}
			else if(gridState < 5 && gridState > 0)
			{
				myGridGO.SetActive(true);
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
				gridState++;
				Color c = myGridGO.renderer.materials[0].color;
				c.a += 0.2f;
				myGridGO.renderer.materials[0].color = c;
				PlayerPrefsMD5.SetInt("gridState", gridState);
			}
			else if(gridState == 5)
			{
				gridState = 0;
				PlayerPrefsMD5.SetInt("gridState", gridState);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridOn = false;
				myGridGO.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(true);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(false);
			}
			
			Debug.Log("grid state: " + gridState);
		}; 
		
		// mode button
		modeBS.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		modeBS.TouchUpInside += (GameObject go) => { 
			// Flips between build and destroy mode and swaps the BuildMode and DestroMode sprites.
			if (engineUserInteraction.isBuildingModeActive)
			{
				engineUserInteraction.isBuildingModeActive = false;
				modeBS.gameObject.transform.FindChild("BuildMode").gameObject.SetActiveRecursively(false);
				modeBS.gameObject.transform.FindChild("DestroMode").gameObject.SetActiveRecursively(true);
			}
			else
			{
				engineUserInteraction.isBuildingModeActive = true;
				modeBS.gameObject.transform.FindChild("BuildMode").gameObject.SetActiveRecursively(true);
				modeBS.gameObject.transform.FindChild("DestroMode").gameObject.SetActiveRecursively(false);
			}
		}; 
		
		// clear all yes button
		clearYes.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		// Removes all constraints before notifying listeners; showGUI then closes the confirmation
		// menu while restoring the HUD.
		clearYes.TouchUpInside += (GameObject go) => { 
			// enable engine user interaction
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
			
			// send command
			engineUserInteraction.RemoveAllConstraints();
			if (yesOnDestruction != null)
			{
				yesOnDestruction();
			}
				
			showGUI();
		}; 
		
		//help button
		helpButton.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		// The level name is hidden while the help texts are shown.
		helpButton.TouchUpInside += (GameObject go) => { 
			if (!helpActive)
			{
				helpTextsGO.SetActiveRecursively(true);
				levelName.gameObject.SetActive(false);
				helpActive = true;
			}
			else
			{
				helpTextsGO.SetActiveRecursively(false);
				levelName.gameObject.SetActive(true);
				helpActive = false;
			}
		};
		
		// clear all cancel button
		clearCancel.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		clearCancel.TouchUpInside += (GameObject go) => { 
			// enable engine user interaction
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			EngineUserInteraction.isUserInteractionEnabled = true;
			showGUI();
			if(noOnDestruction != null)
			{
				noOnDestruction();
			}
		}; 
		
		// clear all button
		clearAllBS.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		// Freezes editing and hides the HUD behind the confirmation menu; only clearYes or
		// clearCancel bring them back.
		clearAllBS.TouchUpInside += (GameObject go) => { 
			// dissble engine user interaction
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
			EngineUserInteraction.isUserInteractionEnabled = false;
			
			hideGUI();
			// show confirmation menu
			clearMenu.SetActiveRecursively(true);
		}; 
			
		// hint button
		hintBS.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		hintAll.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		// Only starts the purchase; the hint is unlocked in HandlePurchaseSucesfullEvent when the
		// store reports success.
		hintAll.TouchUpInside += (GameObject go) => {
			inAppForHint = true;
            IAPManager.Instance.PurchaseProduct("INAPP_DeluxePack", null);
		};
		hintAll2.TouchUpInside += (GameObject go) => { 
			inAppForHint = true;
            IAPManager.Instance.PurchaseProduct("INAPP_DeluxePack", null);
		}; 
		hintUse.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		// Buys coins only; no hint is unlocked until hintUse spends one.
		hintGet25.TouchUpInside += (GameObject go) => {
            IAPManager.Instance.PurchaseProduct("INAPP_25Coins", null);
		};
		hintGet252.TouchUpInside += (GameObject go) => {
            IAPManager.Instance.PurchaseProduct("INAPP_25Coins", null);
		};
		hintUse.TouchUpInside += (GameObject go) => {
			// Spends one coin; when that succeeds, the next part (hintOnScene + 1) is marked
			// unlocked under the best or extreme rule and hintType2Menu opens at once. When it
			// fails, the 25-coin purchase starts instead and the menu stays open.
			if (CoinsManager.Instance.ConsumeNumberOfCoins(1))
			{
				if(hintOnScene < maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
				{
					hintType = HintHelper.BEST_SOLUTION_SUFIX;
					hintBuildType = "build";
					HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene + 1);
					
					ShowHintType2();
				}
				else
				{
					hintType = HintHelper.EXTREME_SOLUTION_SUFIX;
					hintBuildType = "build";
					HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene+1);
					
					ShowHintType2();
				}
				
				hintMenu.SetActive(false);
			}
			else
			{
                IAPManager.Instance.PurchaseProduct("INAPP_25Coins", null);
			}
		}; 
		// Same as hintUse, for hintMenu2.
		hintUse2.TouchUpInside += (GameObject go) => { 
			if (CoinsManager.Instance.ConsumeNumberOfCoins(1))
			{
				if(hintOnScene < maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
				{
					hintType = HintHelper.BEST_SOLUTION_SUFIX;
					hintBuildType = "build";
					HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene + 1);
					
					ShowHintType2();
				}
				else
				{
					hintType = HintHelper.EXTREME_SOLUTION_SUFIX;
					hintBuildType = "build";
					HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, hintOnScene+1);
					
					ShowHintType2();
				}
				
				hintMenu2.SetActive(false);
			}
			else
			{
                IAPManager.Instance.PurchaseProduct("INAPP_25Coins", null);
			}
		}; 
		
		Buy25.TouchUpInside += (GameObject go) => {
            IAPManager.Instance.PurchaseProduct("INAPP_25Coins", null);
		};
		noCoinsPopupCancel.TouchUpInside += (GameObject go) => { 
			noCoinsPopup.SetActive(false);
			hintMenu.SetActive(true);
			hintUse.gameObject.SetActive(true);
		}; 
		// Starts a video ad and returns to the HUD; the outcome arrives through videoSuccessEvent
		// or videoFailEvent, which act only because vidForHint is set here.
		hintFree.TouchUpInside += (GameObject go) => { 
			vidForHint = true;
			PluginManagerFacade.Instance.ShowVideoAd("VIDEO");
			hintMenu2.SetActive(false);
			hintMenu.SetActive(false);
			showGUI();
		}; 
		hintFree2.TouchUpInside += (GameObject go) => { 
			vidForHint = true;
			PluginManagerFacade.Instance.ShowVideoAd("VIDEO");
			hintMenu2.SetActive(false);
			hintMenu.SetActive(false);
			showGUI();
		}; 
		
		oldHint.TouchUpInside += (GameObject go) => { 
			hintMenu.SetActive(false);
			// Steps the counter back one so showHint, which uses hintOnScene + 1, draws the last
			// part again and then advances back: from 2 it goes to 1, part 2 is shown and the
			// counter returns to 2. After an extreme hint the counter sits at max + 1, drops to
			// max, fails the test below and stays on the extreme solution.
			hintOnScene--;
			
			if(hintOnScene < LevelNameHelper.HintAmountAvailableForLevel(LevelNameHelper.GetLevelNumber(Application.loadedLevelName)))
			{
				hintType = HintHelper.BEST_SOLUTION_SUFIX;
				hintBuildType = "build";
				ShowHintType2();
			}
			else
			{
				hintType = HintHelper.EXTREME_SOLUTION_SUFIX;
				hintBuildType = "build";
				ShowHintType2();
			}
		}; 
		// hint cancel button
		hintCancel2.TouchUpInside += (GameObject go) => { 
			// Cancel returns to the origin in lastHintScreen: the HUD with editing enabled, the
			// pause menu, or for any other value the end screen with its icons.
			if(lastHintScreen.Equals("game"))
			{
				hintMenu2.SetActive(false);
				hintMenu.SetActive(false);
				EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
				EngineUserInteraction.isUserInteractionEnabled = true;
				showGUI();
			}
			else if(lastHintScreen.Equals("pause"))
			{
				hintMenu2.SetActive(false);
				hintMenu.SetActive(false);
				ShowPauseMenu();
			}
			else
			{
				hintMenu2.SetActive(false);
				hintMenu.SetActive(false);
				endScreen.SetActive(true);
				endGameGui.showIcons();
				hintTypeMenu.SetActive(false);
			}
		}; 
		hintCancel.TouchUpInside += (GameObject go) => { 
			if(lastHintScreen.Equals("game"))
			{
				hintMenu2.SetActive(false);
				hintMenu.SetActive(false);
				EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
				EngineUserInteraction.isUserInteractionEnabled = true;
				showGUI();
			}
			else if(lastHintScreen.Equals("pause"))
			{
				hintMenu2.SetActive(false);
				hintMenu.SetActive(false);
				ShowPauseMenu();
			}
			else
			{
				hintMenu2.SetActive(false);
				hintMenu.SetActive(false);
				endScreen.SetActive(true);
				endGameGui.showIcons();
				hintTypeMenu.SetActive(false);
			}
		}; 
		// hint button
		hintBS.TouchUpInside += (GameObject go) => { 
			showHintButtonHandler();
		}; 
		// hint type cancel button
		hintTypeCancel.TouchUpInside += (GameObject go) => { 
			if(lastHintScreen.Equals("game"))
			{
				hintTypeMenu.SetActive(false);
				EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
				EngineUserInteraction.isUserInteractionEnabled = true;
				showGUI();
			}
			else
			{
				endScreen.SetActive(true);
				endGameGui.showIcons();
				hintTypeMenu.SetActive(false);
			}
		}; 
		
		// When a ghost is visible the HUD is restored first, because the handler will only hide
		// the ghost. lastHintScreen is set to "pause" after the call, replacing the "game" it
		// stored, so cancelling returns to the pause menu.
		hintBestTypePause.TouchUpInside += (GameObject go) => {

			if(ghostHintShown)
			{
				showGUI();
			}

			showHintButtonHandler();
			
			iconsContainerControllerLeft.HideIcons(0);
            iconsContainerControllerRight.HideIcons(0);
			moreGamesRight.hide();
			
			lastHintScreen = "pause";
			pauseMenu.SetActive(false);
		};
			
		
		// video error cancel popup
		videoErrorCancel.TouchUpInside += (GameObject go) => {
			// During a test run whose end popup has not appeared, the level is restarted before
			// the purchase menu reopens.
			if(isSimulation && !endGameGui.popupAlreadyShown)
			{
				progresController.restartLevelCommand();
				showGUI();
			}

			videoErrorPopup.SetActive(false);
			if(hintOnScene == 0)
			{
				showHintMenu2();
			}
			else
			{
				showHintMenu();
			}
		};
		
		// hint error cancel
		hintErrorCancel.TouchUpInside += (GameObject go) => {
			// Returns to the pause menu when the hint flow came from there, otherwise to
			// hintTypeMenu.
			if(lastHintScreen.Equals("pause"))
			{
				hintErrorBox.SetActive(false);
				pauseMenu.SetActive(true);
			}
			else
			{
				hintErrorBox.SetActive(false);
				hintTypeMenu.SetActive(true);
			}
		};
		hintErrorHint.TouchUpInside += (GameObject go) => {
		};
		hintBestType.TouchUpInside += (GameObject go) => { 
			// Opens the build/ghost choice only when the next best part is already unlocked; it
			// freezes building and blocks the camera but leaves isUserInteractionEnabled
			// unchanged. Otherwise hintMenu opens with its purchase options, including the
			// free-video button whatever the review state.
			if (hintOnScene + 1 <= HintHelper.IsHintAvailable(ProgressController.currentlyPlayedLevel, HintHelper.BEST_SOLUTION_SUFIX, GameModeHelper.currentMode))
			{
				hintType = HintHelper.BEST_SOLUTION_SUFIX;
				hintTypeMenu.SetActive(false);
				
				EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
				engineUserInteraction.blockCamera(true);
				hintType2Menu.SetActive(true);
				Debug.Log(hintType);
			}			
			else
			{
				// allow hint to be obtained through videos, coins or in app
				hintType = HintHelper.BEST_SOLUTION_SUFIX;
				hintMenu.SetActiveRecursively(true);
				hintUse.gameObject.SetActive(true);
				hintGet25.gameObject.SetActive(true);
				hintFree.gameObject.SetActive(true);
				hintCancel.gameObject.SetActive(true);
				hintTypeMenu.SetActive(false);
				Debug.Log(hintType);
				hideGUI();
			}
		}; 
		hintOptimalType.TouchUpInside += (GameObject go) => { 
		}; 
		//stress button
		stressBS.TouchDown += (GameObject go) => {
			engineUserInteraction.isButtonPressed = true;
			Invoke("noButtonPressed", 0.5f);
		};
		// Toggles stress display on the bridge; while stress is enabled the StressOff child is the
		// visible one.
		stressBS.TouchUpInside += (GameObject go) => { 
			// toggle stress flag
			engineUserInteraction.bridge.isStressEnabled = !engineUserInteraction.bridge.isStressEnabled;

			if (engineUserInteraction.bridge.isStressEnabled)
			{
				// set stress on sprite enabled
				stressBS.gameObject.transform.FindChild("StressOn").gameObject.SetActiveRecursively(false);
				stressBS.gameObject.transform.FindChild("StressOff").gameObject.SetActiveRecursively(true);
			}
			else
			{
				// set stress off sprite enabled
				stressBS.gameObject.transform.FindChild("StressOn").gameObject.SetActiveRecursively(true);
				stressBS.gameObject.transform.FindChild("StressOff").gameObject.SetActiveRecursively(false);
			}
		};
		
		#endregion
	}
	
	/// <summary>
	/// Runs the test TU handler, this is public, because of pausing the game in tutorial
	/// </summary>
	/// <param name="go">
	/// A <see cref="GameObject"/>
	/// </param>
	public void RunTestTUHandler(GameObject go)
	{
        // Listeners are notified before either branch, so they see isSimulation still holding its
        // value from before this tap.
        if (runTestButtonHit != null)
        {
            runTestButtonHit();
        }
		
		// Starting a run: the hint is hidden, Run swaps to BackToEdit, the grid, help and editing
		// buttons are hidden, the stress toggle appears, and only then does the engine start
		// simulating and isSimulation become true.
		if (!isSimulation)
		{
			hintHelper.HideHint();
			
			runTestBS.gameObject.transform.FindChild("Run").gameObject.SetActiveRecursively(false);
			runTestBS.gameObject.transform.FindChild("BackToEdit").gameObject.SetActiveRecursively(true);
			
			myGridGO.SetActiveRecursively(false);
			gridBS.gameObject.SetActiveRecursively(false);
			helpButton.gameObject.SetActiveRecursively(false);
			
			EngineUserInteraction.isBuildingAndDestroyingAllowed = false;

			if (helpActive)
			{
				helpActive = false;
				helpTextsGO.SetActiveRecursively(false);
			}
			hintBS.gameObject.SetActive(false);
			pauseBS.gameObject.SetActiveRecursively(false);
			undoBS.gameObject.SetActiveRecursively(false);
			modeBS.gameObject.SetActiveRecursively(false);
			clearAllBS.gameObject.SetActiveRecursively(false);
			stressBS.gameObject.SetActiveRecursively(true);

			stressBS.gameObject.transform.FindChild("StressOn").gameObject.SetActiveRecursively(false);
			stressBS.gameObject.transform.FindChild("StressOff").gameObject.SetActiveRecursively(true);
			
			HideChooseMaterialMenu();
			
			engineUserInteraction.StartSimulation();
			isSimulation = true;
			
			if(ghostHintShown)
			{
				hintHelper.HideHint();
			}
			
			// In an active tutorial BackToEdit is turned off too, so during the run the button
			// shows neither Run nor BackToEdit.
			if ( GameObject.Find("Tutorial") != null)
		    {
				Debug.Log("1");
				if(Tutorial.isTutorialActive)
				{
					Debug.Log("2");
					runTestBS.gameObject.transform.FindChild("BackToEdit").gameObject.SetActiveRecursively(false);
				}
			}	
		}
		else
		{
			if(ghostHintShown)
			{
				// Returning to edit mode redraws a ghost hint that the run hid. A best hint uses the
				// current counter as the part index, because showHint has already advanced it; the
				// extreme solution is part 1.
				hintHelper.DisplayGhostHint(hintType, hintType == HintHelper.BEST_SOLUTION_SUFIX ? hintOnScene : 1);
				
			}
			
			// Returning to edit mode restores the controls hidden when the run started, then stops
			// the engine.
			runTestBS.gameObject.transform.FindChild("Run").gameObject.SetActiveRecursively(true);
			runTestBS.gameObject.transform.FindChild("BackToEdit").gameObject.SetActiveRecursively(false);
			
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;			
			ShowChooseMaterialMenu();
			
			// gridOn picks a first grid layout; the stored gridState applied further down replaces
			// it.
			if(gridOn)
			{
				myGridGO.SetActiveRecursively(true);
				gridBS.gameObject.SetActiveRecursively(true);
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActiveRecursively(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActiveRecursively(true);
			}
			else
			{
				myGridGO.SetActiveRecursively(false);
				gridBS.gameObject.SetActiveRecursively(true);
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActiveRecursively(true);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActiveRecursively(false);
			}
			
			helpButton.gameObject.SetActiveRecursively(true);
            if (!Tutorial.isTutorialActive)
                hintBS.gameObject.SetActive(true);
            else
                hintBS.gameObject.SetActive(false);

            pauseBS.gameObject.SetActiveRecursively(true);
			undoBS.gameObject.SetActiveRecursively(true);
			modeBS.gameObject.SetActiveRecursively(true);
			// Mode sprites follow the engine's current build or destroy mode, which the run left
			// unchanged.
			if (engineUserInteraction.isBuildingModeActive)
			{
				modeBS.gameObject.transform.FindChild("BuildMode").gameObject.SetActiveRecursively(true);
				modeBS.gameObject.transform.FindChild("DestroMode").gameObject.SetActiveRecursively(false);
			}
			else
			{
				modeBS.gameObject.transform.FindChild("BuildMode").gameObject.SetActiveRecursively(false);
				modeBS.gameObject.transform.FindChild("DestroMode").gameObject.SetActiveRecursively(true);
			}
			clearAllBS.gameObject.SetActiveRecursively(true);
			stressBS.gameObject.SetActiveRecursively(false);
			
			engineUserInteraction.StopSimulation();
			isSimulation = false;
			
			// Draws a ghost hint that was requested during the run, once, then clears the request.
			if(!isHintDisplayed && shouldDisplayHintAfterSimulationIsOver)
			{
				hintHelper.DisplayGhostHint("dddd", 1);
				isHintDisplayed = true;
				shouldDisplayHintAfterSimulationIsOver = false;
			}
			
			// Same state table as in Start, except that state 5 here leaves the grid object
			// active.
			gridState = PlayerPrefsMD5.GetInt("gridState");
			
			if(gridState == 0)
			{
				myGridGO.SetActive(false);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 1)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 2)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.2f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 3)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.4f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 4)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.6f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 5)
			{
				Debug.Log("tutoj");
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(true);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(false);
				myGridGO.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Shows hint
	/// </summary>
	public void showHint()
	{
		// Restarts the end-game GUI only when its instance is active, since GameObject.Find
		// returns active objects only.
		if (GameObject.Find("EndScreen(Clone)") != null)
		{
			endGameGui.restart();
		}
		
		// Editing is enabled before the check below, so the hint is created while the engine
		// accepts edits.
		EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
		EngineUserInteraction.isUserInteractionEnabled = true;
		
		Debug.Log(EngineUserInteraction.isBuildingAndDestroyingAllowed);
		Debug.Log(EngineUserInteraction.isUserInteractionEnabled);
		
		if (EngineUserInteraction.isBuildingAndDestroyingAllowed && EngineUserInteraction.isUserInteractionEnabled)
		{
			Debug.Log("hint type: " + hintType);
			// Ghost mode, best type: draws part hintOnScene + 1 as an outline and advances the
			// counter without saving it. With 3 hints and counter 0, part 1 is drawn, the counter
			// becomes 1 and the button reads "HINT 2/3"; at counter 3 the label test 4 <= 3 fails
			// and ver2 is shown.
			if(hintBuildType.Equals("ghost"))
			{
				ghostHintShown = true;
				if(hintType == HintHelper.BEST_SOLUTION_SUFIX)
				{
					hintHelper.DisplayGhostHint(hintType, hintOnScene + 1);
					Debug.Log("creating hint part: " + hintOnScene);
					hintOnScene++;
					if(hintOnScene + 1 <= maxHintsAvailableForLevel)
					{
						hintBS.transform.FindChild("ver1").gameObject.SetActive(true);
						hintBS.transform.FindChild("ver1").FindChild("label").gameObject.GetComponent<exSpriteFont>().text = "HINT " + (hintOnScene + 1) + "/" + maxHintsAvailableForLevel;
						hintBS.transform.FindChild("ver2").gameObject.SetActive(false);
					}
                    else
                    {
                        hintBS.transform.FindChild("ver1").gameObject.SetActive(false);
                        hintBS.transform.FindChild("ver2").gameObject.SetActive(true);
                    }
				}
				else
				{
					// Extreme type: part 1 of the extreme solution is drawn and marked available,
					// and a counter below the maximum is raised to max + 1, so the best-hint tests
					// that follow fail. With 3 hints and counter 1 it becomes 4.
					hintHelper.DisplayGhostHint(hintType, 1);
					HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, 1);
					if(hintOnScene < maxHintsAvailableForLevel)
					{
						hintOnScene = maxHintsAvailableForLevel + 1;
					}
				}
				
			}
			else if(hintType == HintHelper.BEST_SOLUTION_SUFIX)
			{
				// Build mode, best type: creates the part as playable pieces and saves the
				// advanced counter under the key setHintOnStart reads.
				hintHelper.CreatePlayableHint(hintType, hintOnScene + 1);
				Debug.Log("creating hint part: " + hintOnScene);
				hintOnScene++;
				PlayerPrefsMD5.SetInt("hintOnScene_" + ProgressController.currentlyPlayedLevel + "" + GameModeHelper.currentMode, hintOnScene);
			}
			else
			{
				// Build mode, extreme type: the same jump to max + 1 as the ghost branch, saved
				// this time.
				hintHelper.CreatePlayableHint(hintType, 1);
				HintHelper.MarkHintAsAvailable(ProgressController.currentlyPlayedLevel, hintType, GameModeHelper.currentMode, 1);
				if(hintOnScene < maxHintsAvailableForLevel)
				{
					hintOnScene = maxHintsAvailableForLevel + 1;
					PlayerPrefsMD5.SetInt("hintOnScene_" + ProgressController.currentlyPlayedLevel + "" + GameModeHelper.currentMode, hintOnScene);
				}
			}
			
			if (HintLoaded != null)
			{
				HintLoaded();
			}
		}


		#region Analitics
		
		// Reports once per call for each of the three named modes, after the counter has been
		// advanced; any other mode sends nothing.
		if(GameModeHelper.currentMode == GameMode.NormalMode)
		{
			AnaliticsHelper.Instance.ReportHintObtained(ProgressController.currentlyPlayedLevel, "normal", hintType, hintCurrency, hintFrom, hintOnScene);
		}
		
		if(GameModeHelper.currentMode == GameMode.EasyMode)
		{
			AnaliticsHelper.Instance.ReportHintObtained(ProgressController.currentlyPlayedLevel, "easy", hintType, hintCurrency, hintFrom, hintOnScene);
		}
		
		if(GameModeHelper.currentMode == GameMode.HardMode)
		{
			AnaliticsHelper.Instance.ReportHintObtained(ProgressController.currentlyPlayedLevel, "hard", hintType, hintCurrency, hintFrom, hintOnScene);
		}
		
		#endregion
		
		
	}

	// Update is called once per frame
	void Update ()
	{
		// cost label
		if(bridgeCost != engineUserInteraction.bridge.cost + ucsm.Cost && !isSimulation)
		{	
			// Recomputed every frame outside test runs, but the label, the event and the colour
			// change only when the sum differs from the last shown price.
			var price = engineUserInteraction.bridge.cost+ucsm.Cost;

			costLabel.GetComponent<exSpriteFont>().text = "" + price + " / " + engineUserInteraction.bridge.maxTotalCost;

			if (costChange != null)
			{
				costChange(price);
			}

			// The colour changes only when the price crosses the limit: with a limit of 1000,
			// moving from 950 to 1020 turns it red, and moving from 1020 back to 990 turns it
			// white; moves on the same side leave it as it is. Only botColor is set.
			if(price > engineUserInteraction.bridge.maxTotalCost && bridgeCost <= engineUserInteraction.bridge.maxTotalCost)
			{
				costLabel.GetComponent<exSpriteFont>().botColor = Color.red;
			}
			else if(price <= engineUserInteraction.bridge.maxTotalCost && bridgeCost > engineUserInteraction.bridge.maxTotalCost)
			{
				costLabel.GetComponent<exSpriteFont>().botColor = Color.white;
			}
			
			bridgeCost = price;
		}
	}

	/// <summary>
	/// Hides every HUD control, the grid and the help texts, and blocks building and the camera;
	/// isUserInteractionEnabled is left for the caller to set.
	/// </summary>
	public void hideGUI()
	{
		HideChooseMaterialMenu();
		levelName.gameObject.SetActive(false);
		helpTextsGO.SetActive(false);
		helpActive = false;
		EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
		engineUserInteraction.blockCamera(true);
		helpButton.gameObject.SetActive(false);
		starBar.gameObject.SetActive(false);
		pauseBS.gameObject.SetActive(false);
		undoBS.gameObject.SetActive(false);
		modeBS.gameObject.SetActive(false);
		gridBS.gameObject.SetActive(false);
		myGridGO.SetActive(false);
		runTestBS.gameObject.SetActive(false);
		clearAllBS.gameObject.SetActive(false);
		hintBS.gameObject.SetActive(false);
		stressBS.gameObject.SetActive(false);
        costLabel.SetActive(false);
	}
	
	/// <summary>
	/// Restores the HUD after a menu closes. Outside the tutorial every control is shown, the grid
	/// is redrawn from the stored state, the hint button label is recomputed, and hintMenu2,
	/// hintMenu, clearMenu and pauseMenu are closed. In the tutorial only the pause button, grid,
	/// cost label, star bar and level name return, plus the run button when
	/// Tutorial.runButtonAvailable is set. Neither path touches isUserInteractionEnabled.
	/// </summary>
	public void showGUI()
	{
		if (!Tutorial.isTutorialActive)
		{
			ShowChooseMaterialMenu();
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			engineUserInteraction.blockCamera(false);
			levelName.gameObject.SetActive(true);
			pauseBS.gameObject.SetActive(true);
			undoBS.gameObject.SetActiveRecursively(true);
			modeBS.gameObject.SetActiveRecursively(true);
			gridBS.gameObject.SetActiveRecursively(true);
				
			// These sprite settings are replaced by the state table below for states 0 to 5.
			gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActiveRecursively(true);
			gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActiveRecursively(false);
			gridState = PlayerPrefsMD5.GetInt("gridState");
			
			if(gridState == 0)
			{
				myGridGO.SetActive(false);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 1)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 2)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.2f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 3)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.4f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 4)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.6f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 5)
			{
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(true);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(false);
			
				myGridGO.SetActive(true);
			}
			runTestBS.gameObject.SetActiveRecursively(true);
			runTestBS.gameObject.transform.FindChild("Run").gameObject.SetActiveRecursively(true);
			runTestBS.gameObject.transform.FindChild("BackToEdit").gameObject.SetActiveRecursively(false);
			clearAllBS.gameObject.SetActiveRecursively(true);
			
			if (!Tutorial.isTutorialActive)
                hintBS.gameObject.SetActive(true);
            else
                hintBS.gameObject.SetActive(false);
			
			helpButton.gameObject.SetActiveRecursively(true);
            costLabel.SetActiveRecursively(true);
			
			starBar.gameObject.SetActive(true);
			hintMenu2.SetActiveRecursively(false);
			hintMenu.SetActiveRecursively(false);
			clearMenu.SetActiveRecursively(false);
			pauseMenu.SetActiveRecursively(false);
			
			levelName.gameObject.SetActiveRecursively(true);
			
			if (hintOnScene + 1 <= maxHintsAvailableForLevel && ProgressController.GetStarsNumberForLevel(ProgressController.currentlyPlayedLevel, GameModeHelper.currentMode) < 1)
			{
                hintBS.transform.FindChild("ver1").gameObject.SetActive(true);
                hintBS.transform.FindChild("ver1").FindChild("label").gameObject.GetComponent<exSpriteFont>().text = "HINT " + (hintOnScene + 1) + "/" + maxHintsAvailableForLevel;
                hintBS.transform.FindChild("ver2").gameObject.SetActive(false);
			}
		    else
		    {
				hintBS.transform.FindChild("ver1").gameObject.SetActive(false);
				hintBS.transform.FindChild("ver2").gameObject.SetActive(true);
				
				hintBS.transform.FindChild("ver2").GetChild(1).gameObject.SetActive(true);
			}
		}
		else
		{
			EngineUserInteraction.isBuildingAndDestroyingAllowed = true;
			engineUserInteraction.blockCamera(false);
			pauseBS.gameObject.SetActive(true);
			
			gridState = PlayerPrefsMD5.GetInt("gridState");
			
			if(gridState == 0)
			{
				myGridGO.SetActive(false);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 1)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 2)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.2f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 3)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.4f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 4)
			{
				myGridGO.SetActive(true);
				Color c = myGridGO.renderer.materials[0].color;
				c.a = 0.6f;
				myGridGO.renderer.materials[0].color = c;
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(false);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(true);
			}
			else if(gridState == 5)
			{
				gridBS.gameObject.transform.FindChild("GridOn").gameObject.SetActive(true);
				gridBS.gameObject.transform.FindChild("GridOff").gameObject.SetActive(false);
				
				myGridGO.SetActive(false);
			}
			
			if(Tutorial.runButtonAvailable)
			{
				runTestBS.gameObject.SetActiveRecursively(true);
				runTestBS.gameObject.transform.FindChild("Run").gameObject.SetActiveRecursively(true);
				runTestBS.gameObject.transform.FindChild("BackToEdit").gameObject.SetActiveRecursively(false);
			}
			
			costLabel.SetActiveRecursively(true);
			starBar.SetActiveRecursively(true);
			
			hintMenu.SetActiveRecursively(false);
			clearMenu.SetActiveRecursively(false);
			pauseMenu.SetActive(false);
			levelName.gameObject.SetActiveRecursively(true);
			pauseBS.gameObject.SetActiveRecursively(true);
			
		}
	}
	
	void showMatButton(int button)
	{
		GameObject buildMaterial = GameObject.Find("Mat" + button + "Button");
		
		
	}
	
	/// <summary>
	/// Activates the material menu and shows the On sprite only for the selected material. Steel
	/// and cable sprites are touched only on levels where that material is available, so locked
	/// buttons keep the grey Off sprite from Start. A type other than the three leaves every sprite
	/// unchanged.
	/// </summary>
	void ShowChooseMaterialMenu()
	{
		materialMenu.SetActive( true );
		
		if (activeConstrainType == ConstraintType.Wood)
		{//show As not select mat1
			mat1BS.transform.FindChild("Off").gameObject.SetActive(false);
			mat1BS.transform.FindChild("On").gameObject.SetActive(true);
			if(LevelNameHelper.levels[Application.loadedLevelName].steelAvailable)
			{
				mat2BS.transform.FindChild("Off").gameObject.SetActive(true);
				mat2BS.transform.FindChild("On").gameObject.SetActive(false);
			}
			if(LevelNameHelper.levels[Application.loadedLevelName].cablesAvailable)
			{
				mat3BS.transform.FindChild("Off").gameObject.SetActive(true);
				mat3BS.transform.FindChild("On").gameObject.SetActive(false);
			}
			
			return;
		}
		
		if (activeConstrainType == ConstraintType.Steel)
		{//show As not select mat2
			mat1BS.transform.FindChild("Off").gameObject.SetActive(true);
			mat1BS.transform.FindChild("On").gameObject.SetActive(false);
			if(LevelNameHelper.levels[Application.loadedLevelName].steelAvailable)
			{
				mat2BS.transform.FindChild("Off").gameObject.SetActive(false);
				mat2BS.transform.FindChild("On").gameObject.SetActive(true);
			}
			if(LevelNameHelper.levels[Application.loadedLevelName].cablesAvailable)
			{
				mat3BS.transform.FindChild("Off").gameObject.SetActive(true);
				mat3BS.transform.FindChild("On").gameObject.SetActive(false);
			}
			return;
		}
		
		if (activeConstrainType == ConstraintType.SteelCable)
		{  //show As not select mat3
			mat1BS.transform.FindChild("Off").gameObject.SetActive(true);
			mat1BS.transform.FindChild("On").gameObject.SetActive(false);
			if(LevelNameHelper.levels[Application.loadedLevelName].steelAvailable)
			{
				mat2BS.transform.FindChild("Off").gameObject.SetActive(true);
				mat2BS.transform.FindChild("On").gameObject.SetActive(false);
			}
			if(LevelNameHelper.levels[Application.loadedLevelName].cablesAvailable)
			{
				mat3BS.transform.FindChild("Off").gameObject.SetActive(false);
				mat3BS.transform.FindChild("On").gameObject.SetActive(true);
			}
			return;
		}
	}
	
	/// <summary>
	/// Called by hideGUI and at the start of a test run.
	/// </summary>
	void HideChooseMaterialMenu()
	{
		materialMenu.SetActive( false );
		
		return;
	}
	
	/// <summary>
	/// Shows the three stars solution message after level is passed with 3 stars
	/// </summary>
	public void ShowThreeStarsSolution()
	{	
		// Freezes building and blocks the camera, and sets lastHintScreen to "game" so that
		// cancelling a hint started from this dialog returns to the HUD; each child is then
		// activated explicitly.
		EngineUserInteraction.isBuildingAndDestroyingAllowed = false;
		engineUserInteraction.blockCamera(true);
		lastHintScreen = "game";
		
		ThreeStarsSolution.SetActive(true);
		
		ThreeStarsSolutionYes.gameObject.SetActive(true);
		ThreeStarsSolutionYes.gameObject.transform.FindChild("SpriteObject").gameObject.SetActive(true);
		
		ThreeStarsSolutionCancel.gameObject.SetActive(true);
		ThreeStarsSolutionCancel.gameObject.transform.FindChild("SpriteObject").gameObject.SetActive(true);
		
		ThreeStarsSolution.transform.FindChild("Background").gameObject.SetActive(true);
		ThreeStarsSolution.transform.FindChild("MenuBackground").gameObject.SetActive(true);
	}
}
