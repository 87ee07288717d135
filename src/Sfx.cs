/*
 * Awake publishes the instance as singleton and caches this object's AudioSource, which every play
 * method uses. Short effects go through PlayOneShot, so they can overlap. The defeat and victory
 * tunes instead set the source's clip and start it after the given delay in seconds, so whichever
 * of the two is called later takes over the source.
 */
using UnityEngine;

/// <summary>
/// Sound effects, each played on this object's AudioSource.
/// </summary>
public class Sfx : MonoBehaviour
{
    public static Sfx singleton;

    public AudioClip _UpgradeFight;
    public AudioClip _Attack;
    public AudioClip _MeleeCombat;
    public AudioClip _ArrowCombat;
    public AudioClip _FootSteeps;
    public AudioClip _MenuOpen;
    public AudioClip _MenuClose;
    public AudioClip _Button;
    public AudioClip _TargetShow;
    public AudioClip _YouLoose;
    public AudioClip _Victory;

    AudioSource source;

    void Awake()
    {
        singleton = this;
        // An AudioSource must already be on this object, as LevelBuilder adds it before Sfx.
        source = GetComponent<AudioSource>();
    }

    public void PlayUpgradeFight() { source.PlayOneShot(_UpgradeFight); }
    public void PlayAttack() { source.PlayOneShot(_Attack); }
    public void PlayMeleeCombat() { source.PlayOneShot(_MeleeCombat); }
    public void PlayArrowCombat() { source.PlayOneShot(_ArrowCombat); }
    public void PlayFootSteeps() { source.PlayOneShot(_FootSteeps); }
    public void PlayMenuOpen() { source.PlayOneShot(_MenuOpen); }
    public void PlayMenuClose() { source.PlayOneShot(_MenuClose); }
    public void PlayButton() { source.PlayOneShot(_Button); }
    public void PlayTargetShow() { source.PlayOneShot(_TargetShow); }

    public void PlayYouLoose(float delay)
    {
        source.clip = _YouLoose;
        source.PlayDelayed(delay);
    }

    public void PlayVictory(float delay)
    {
        source.clip = _Victory;
        source.PlayDelayed(delay);
    }
}
