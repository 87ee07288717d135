using UnityEngine;

/// <summary>
/// The level's menu system: holds its pages and opens the GamePage when the level starts.
/// </summary>
public class GameMenuSystem : MenuSystem
{
    public static new GameMenuSystem singleton;

    public GamePage GamePage;
    public PausePage PausePage;
    public GameWonPage GameWonPage;
    public GameLostPage GameLostPage;

    protected override void Awake()
    {
        base.Awake();
        singleton = this;
    }

    void Start()
    {
        OpenPage(GamePage);
    }

    public void OpenPage(GUIPage page)
    {
        page.gameObject.SetActive(true);
        page.Open();
    }
}
