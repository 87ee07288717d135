using UnityEngine;

/// <summary>
/// Level progress in PlayerPrefs, one eLevelStatus per level under "Level" + its ID.
/// </summary>
public class LevelUnlockChain
{
    public static void LevelCompleted(int levelID)
    {
        PlayerPrefs.SetInt("Level" + levelID, (int)eLevelStatus.won);

        // The menu plays the unlock of the next level once, so a level already open stays as it is.
        if (PlayerPrefs.GetInt("Level" + (levelID + 1)) < (int)eLevelStatus.unlocked)
            PlayerPrefs.SetInt("Level" + (levelID + 1), (int)eLevelStatus.unlocking);
    }
}
