/// <summary>
/// Named values for buttons, main-menu screens, game modes and level progress.
/// </summary>
public enum eButtonID
{
	SelectMe,
	StartGame,
	PrevLevel,
	NextLevel,
	ExitStartScreen,
	UpgradeButton,
	PauseGame,
	ResumeGame,
	ExitToMenu,
	RestartGame,
	LevelSelector
}

public enum eMainMenuStatus
{
	undefined,
	showTitle,
	levelSelector
}

public enum eGameMode
{
	none,
	StartGame,
	Game,
	GameWon,
	GameLost,
	Pause
}

public enum eLevelStatus
{
	undefined,
	locked,
	unlocking,
	unlocked,
	/// <summary>
	/// won reuses value 3, so it compares equal to unlocked.
	/// </summary>
	won = 3
}
