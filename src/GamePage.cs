/*
 * Runs the in-game HUD page. It builds troop bars for the races present, fades the HUD in and out,
 * and forwards base selection events to the upgrade menu. After the open fade it hooks pause input
 * from GameMenuSystem, switches the game to play mode and enables buttons. Close removes those
 * hooks before fading out, then opens the pause or won page according to close_reason.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class GamePage : GUIPage {
    
    public enum eCloseReason { PausePressed, GameWon, GameLost }
    
	public GUIVisualElement _PauseButton;
	public GUIVisualElement _TroopsBarBkg;
	
	public TroopsBars 	_TroopsBar;
	public UpgradeMenu _UpgradeMenu;
        
    GoTweenFlow flow;
    bool bars_created;
    eCloseReason close_reason;

    void Start() {

		
	}

	void CreateBars () {
		
		// Bars are added only on the first Open; later Opens reuse them.
		if (bars_created)
			return;
						
		bars_created = true;
		// A negative troop count leaves that race without a bar.
		if (Game.singleton.RaceTroopsNo[(int)eRace.Red] >= 0)
			_TroopsBar.AddRedBar ();
		
		if (Game.singleton.RaceTroopsNo[(int)eRace.Green] >= 0)
			_TroopsBar.AddGreenBar ();
		
		if (Game.singleton.RaceTroopsNo[(int)eRace.Blue] >= 0)
			_TroopsBar.AddBlueBar ();
		
		// Refreshes the background's child list to include the new bars, so its Alpha fade reaches
		// them and their starting colours are saved.
		_TroopsBarBkg.UpdateChildArray ();
		
		EvOnTroopsChanged ();
	}

	void OnEnable () {
		
		onOpeningDone	+= onOpenComplete;
		onClosingDone	+= onCloseComplete;
		Game.onTroopsChanged += EvOnTroopsChanged;
	
		Game.onBaseClicked 		+= EventBaseClicked;
		Game.onBaseUnselected 	+= EventBaseUnselected;
	
		Game.onGameWon += EvGameWon;
		
		Game.onPathActivated += EventPathActivated;
	}

	void OnDisable () {
		
		onOpeningDone	-= onOpenComplete;
		onClosingDone	-= onCloseComplete;
		Game.onTroopsChanged -= EvOnTroopsChanged;
		
		Game.onBaseClicked 		-= EventBaseClicked;
		Game.onBaseUnselected 	-= EventBaseUnselected;
		
		Game.onGameWon -= EvGameWon;
		Game.onPathActivated -= EventPathActivated;
	}	

	void EvGameWon() {

		// close_reason is set before Close so that onCloseComplete knows which page to open next.
		close_reason = eCloseReason.GameWon;
		Close ();
	}

	//--------------------------------------------------------
	public void EventBaseClicked (Base _base) {
		
		_UpgradeMenu.gameObject.SetActive (true);
		_UpgradeMenu.BaseClicked (_base);
	}

	//--------------------------------------------------------
	public void EventBaseUnselected (Base _base) {
				
		_UpgradeMenu.BaseUnselected (_base);		
	}

	//--------------------------------------------------------
	public void EventPathActivated () {
				
		_UpgradeMenu.PathActivated ();
	}

	//--------------------------------------------------------
	void EvOnTroopsChanged () {
			
		// Each count is passed plus one, so a count of -1 becomes 0 and 5 becomes 6.
		_TroopsBar.UpdateBars (Game.singleton.RaceTroopsNo[(int)eRace.Red] + 1, Game.singleton.RaceTroopsNo[(int)eRace.Green] + 1, Game.singleton.RaceTroopsNo[(int)eRace.Blue] + 1);
		
	}
	
    void Update() {

    }

    void OnButton(eButtonID button, GameObject sender)
    {
        if (button == eButtonID.PauseGame)
        {
            close_reason = eCloseReason.PausePressed;
            Close();
            return;
        }
    }

    void OnKey(KeyCode key) {

		if (key == KeyCode.Escape)
		{
			close_reason = eCloseReason.PausePressed;
			Close();
			return;
		}
    }

	//--------
	public override void Open () {
		
		CreateBars ();
		
		_PauseButton.Alpha = 0.0f;
		_TroopsBarBkg.Alpha = 0.0f;
		
		flow = new GoTweenFlow ();
		flow.id = 3;
		// The background fades in from 0 to 0.4 s and the pause button from 0.2 to 0.6 s.
		flow.insert (0.0f, new GoTween (_TroopsBarBkg, 0.4f, new GoTweenConfig ().floatProp ("Alpha", 1.0f).setEaseType (GoEaseType.QuadOut)));
		flow.insert (0.2f, new GoTween (_PauseButton, 0.4f , new GoTweenConfig ().floatProp ("Alpha", 1.0f).setEaseType (GoEaseType.QuadOut)));
				
		flow.setOnCompleteHandler (f => {
			
			if (onOpeningDone != null)
                onOpeningDone();			
		});
		    
        flow.play();
    }

    void onOpenComplete()
    {
        // Pause input is hooked only after the fade-in, so a press cannot close a page that is
        // still opening.
        GameMenuSystem.singleton.onClickButton += OnButton;
        GameMenuSystem.singleton.onKeyButton += OnKey;

        flow.destroy();

        Game.singleton.SwitchMode(eGameMode.Game);

		EnableButtons ();		
    }

    public override void Close() {

		// Buttons and input hooks are removed before the fade-out, so a second press cannot start
		// another Close.
		DisableButtons ();
		
		GameMenuSystem.singleton.onClickButton -= OnButton;
        GameMenuSystem.singleton.onKeyButton -= OnKey;
		
		flow = new GoTweenFlow ();
		flow.id = 2;
		flow.insert (0.0f, new GoTween (_TroopsBarBkg, 0.2f, new GoTweenConfig ().floatProp ("Alpha", 0.0f).setEaseType (GoEaseType.QuadOut)));
		flow.insert (0.2f, new GoTween (_PauseButton, 0.2f, new GoTweenConfig ().floatProp ("Alpha", 0.0f).setEaseType (GoEaseType.QuadOut)));
		
		flow.setOnCompleteHandler (f => {
			
			if (onClosingDone != null)
                onClosingDone();			
		});
		    
        flow.play();
    }
    
    void onCloseComplete()
    {
        flow.destroy();

        // Runs after the 0.4 s fade-out, so the next page opens only once the HUD is hidden.
        if (close_reason == eCloseReason.PausePressed)            
            GameMenuSystem.singleton.OpenPage(GameMenuSystem.singleton.PausePage);
        
		if (close_reason == eCloseReason.GameWon)            
            GameMenuSystem.singleton.OpenPage(GameMenuSystem.singleton.GameWonPage);

    }
}
