/*
 * FadeOut brings this object's AudioSource volume from its current value down to 0 over _FadeTime
 * seconds, 2 by default, using a flow that holds one tween.
 */
using UnityEngine;

/// <summary>
/// The level's music on this object's AudioSource.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager singleton;

    public float _FadeTime = 2.0f;

    void Awake()
    {
        singleton = this;
    }

    public void FadeOut()
    {
        GoTweenFlow flow = new GoTweenFlow();
        flow.insert(0.0f, new GoTween(GetComponent<AudioSource>(), _FadeTime, new GoTweenConfig().floatProp("volume", 0.0f)));
        flow.play();
    }
}
