using UnityEngine;

/// <summary>
/// A base's banner: tinted with its race's colour, with one rank mark per level.
/// </summary>
public class RankBanner : MonoBehaviour
{
    public SpriteRenderer _Banner;
    public GameObject[] _RankMarks;

    public void onRaceChanged(eRace race)
    {
        _Banner.color = Commons._Singleton._BannerColors[(int)race];
    }

    public void onLevelChanged(int level)
    {
        for (int i = 0; i != _RankMarks.Length; i++)
            _RankMarks[i].SetActive(i < level);
    }
}
