using UnityEngine;

/// <summary>
/// Opened by GamePage on PauseGame or Escape. Pauses the game until ResumeGame, or leaves the level.
/// </summary>
public class PausePage : GUIPage
{
    public override void Open()
    {
        base.Open();

        Game.singleton.SwitchMode(eGameMode.Pause);
        EnableButtons();
        GameMenuSystem.singleton.onClickButton += OnButton;
    }

    public override void Close()
    {
        base.Close();

        DisableButtons();
        GameMenuSystem.singleton.onClickButton -= OnButton;
        gameObject.SetActive(false);
    }

    void OnButton(eButtonID button, GameObject sender)
    {
        if (button == eButtonID.ResumeGame)
        {
            Close();
            // Opening the GamePage switches back to Game mode.
            GameMenuSystem.singleton.OpenPage(GameMenuSystem.singleton.GamePage);
        }

        if (button == eButtonID.ExitToMenu)
        {
            SaveGame.MainMenuStartStatus = eMainMenuStatus.levelSelector;
            Application.LoadLevel("Menu");
        }

        if (button == eButtonID.RestartGame)
            Application.LoadLevel(Application.loadedLevelName);
    }
}
