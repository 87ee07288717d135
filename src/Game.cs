/*
 * Keeps the match state: it counts troops for each race by adding up bases and moving units,
 * tracks how many opponents are still alive, and fires static events when the mode changes. Awake
 * marks every race slot as -1 and gathers the scene's bases. Start then counts the races and
 * subscribes this object's own handlers. Other code must call TroopsChanged whenever troop numbers
 * change, because that is the only place that recounts troops and can switch the game to GameLost
 * or GameWon. The units list is filled and emptied through the onUnitCreated and onUnitDestroyed
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
public static Game singleton;
public eRace PlayerRace;
public eAIMode OpponentDifficulty;
public eGameMode mode = eGameMode.none;
public int LevelID;

[HideInInspector]
public int[] RaceTroopsNo;
[HideInInspector]
public  List<Unit> units = new List<Unit>();
 int opponents_no = 0;
[HideInInspector]
public Base[] bases;

public static System.Action onTroopsChanged;

	void Awake()
	{
		singleton = this;
		bases = FindObjectsOfType<Base>();
		// There are five slots, indexed by the integer value of eRace, and -1 means no troops.
		// UpdateTroopsNo only refreshes slots 1 to 3, so slots 0 and 4 stay at -1.
		RaceTroopsNo = new int[5];
		for(int i = 0;i!=RaceTroopsNo.Length;i++)
			{
			RaceTroopsNo[i] = -1;
			}
	}

	void Start()
	{
	this.UpdateTroopsNo();
	for(int i = 0;i!=RaceTroopsNo.Length;i++)
		{
		 if(RaceTroopsNo[i] >=0)
		 {
		 opponents_no++;
		 }
		}

	// The decrement removes the player's race from the count, so if three races hold troops,
	// opponents_no becomes 2.
	opponents_no--;
	SwitchMode(eGameMode.StartGame);
	onUnitCreated += EvUnitCreated;
	onUnitDestroyed += EvUnitDestroyed;
	onGameWon +=EvGameWon;
	onGameOver += EvGameOver;
	// The banner appears 10 seconds after Start, and EvGameWon and EvGameOver remove it.
	Invoke("ShowToAd",10f);
	}

	void OnDisable()
	{
	onUnitCreated -= EvUnitCreated;
	onUnitDestroyed -= EvUnitDestroyed;
	onGameWon -= EvGameWon;
	onGameOver -= EvGameOver;
	}

	void ShowToAd()
	{
	AdMobAndroid.createBanner("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX",AdMobAndroidAd.phone320x50,AdMobAdPlacement.TopCenter);
	}

	public int GetUnitsNo(eRace race)
	{
	// The count starts at -1, so a race with no bases or units returns -1 and a race with one
	// troop returns 0. For example, a base with 3 troops plus a unit with 2 gives 4.
	int no = -1;
		for(int i = 0;i!=bases.Length;i++)
			{
			if(bases[i]._Race == race)
			no+=bases[i]._Troops;
			}
		for(int i = 0;i!=units.Count;i++)
				{
				if(units[i]._Race == race)
				no+=units[i].TroopsNo;
				}
	return no;
	}
// Change games mode
	public void SwitchMode(eGameMode new_mode)
	{
		// Only these five transitions raise events, and every other change just overwrites mode.
		// Handlers run before the assignment at the end, so they still see the old mode.
		if(mode == eGameMode.StartGame && new_mode == eGameMode.Game)
		{
		if(onGameStart!=null)
		onGameStart();
		}
		if(mode == eGameMode.Game && new_mode == eGameMode.Pause)
		{
		if(onGamePause!=null)
		onGamePause();
		}
		if(mode == eGameMode.Pause && new_mode == eGameMode.Game)
		{
		if(onGameResume!=null)
		onGameResume();
		}
		if(mode == eGameMode.Game && new_mode == eGameMode.GameLost)
		{
		
		if(onGameOver!=null)
		onGameOver();

		}
		if(mode == eGameMode.Game && new_mode == eGameMode.GameWon)
		{
		if(onGameWon!=null)
		onGameWon();

		}

	mode = new_mode;
	}

	public  bool isPlayerRace(eRace Race)
	{
	if(Race == PlayerRace)
	return true;
	else
	return false;
	}


	// liczy troopsy dla ras

	public void TroopsChanged()
	{

	this.UpdateTroopsNo();
		
	if(onTroopsChanged!=null)
	onTroopsChanged();
	}


	void UpdateTroopsNo()
	{
	// Only races 1 to 3 are recounted.
	for(int i = 1;i!=4;i++)
		{
		bool alive = false;
		// Defeat is reported only when the previous count was 0 or more (a last troop counts 0) and
		// the new one is negative, so a race that never had troops never triggers it.
		if(RaceTroopsNo[i]>=0)
		alive = true;

		RaceTroopsNo[i] = GetUnitsNo((eRace)i);
			if(alive && RaceTroopsNo[i]<0)
				{
					if((int)PlayerRace == i)
					SwitchMode(eGameMode.GameLost);
					else
					{
					print("Oponnent "+(eRace)i+" DEAD");
					// Each opponent that dies lowers the counter. Starting from 2, the second
					// death switches to GameWon, but that only fires an event if the mode is still
					// Game.
					opponents_no--;
					if(opponents_no == 0)
					SwitchMode(eGameMode.GameWon);
					}
				}
		}

		
	}

	public static System.Action<Unit> onUnitCreated;
	public static System.Action<Unit> onUnitDestroyed;
	 void EvUnitCreated(Unit unit)
	{
	// Nothing checks for duplicates here. EvUnitDestroyed removes only one matching entry.
	units.Add(unit);
	}

	 void EvUnitDestroyed(Unit unit)
	{
	if(units.Contains(unit)) units.Remove(unit);
	}

	public static System.Action<Base> onBaseSelected;
	public static System.Action<Base> onBaseUnselected;


	public static System.Action<Base> onBaseClicked;

	 void EvGameWon()
	{
	LevelUnlockChain.LevelCompleted(LevelID);
	AdMobAndroid.destroyBanner();
	}

	 void EvGameOver()
	{
	GameMenuSystem.singleton.OpenPage(GameMenuSystem.singleton.GameLostPage);
	AdMobAndroid.destroyBanner();
	}

	public static System.Action onPathActivated;

	// Menu Call
	public static System.Action onGameStart;
	public static System.Action onGamePause;
	public static System.Action onGameResume; 
	public static System.Action onGameOver;
	public static System.Action onGameWon; 

}
