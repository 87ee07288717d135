/// <summary>
/// State handed from a level to the menu scene, which reads it after loading.
/// </summary>
public class SaveGame
{
    public static eMainMenuStatus MainMenuStartStatus;
}
