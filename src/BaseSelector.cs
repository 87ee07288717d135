/*
 * Selection marker driven by an Animator: enabling resets the Selected bool to false, HideMe sets
 * it true with a sound, and each frame the animated _Alpha is copied to the root GUI element. Hide
 * destroys the marker at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class BaseSelector : MonoBehaviour {

    Animator controller;
    public GUIVisualElement _RootElement;
    public float _Alpha;

    // Use this for initialization
    void Start () {
        _RootElement.Alpha = 0.0f;	
	}
	
	void OnEnable () {
        controller = GetComponent<Animator>();
        controller.SetBool("Selected", false);
        Sfx.singleton.PlayMenuClose();
    }

    void Update()
    {
        _RootElement.Alpha = _Alpha;
    }

    public void HideMe()
    {
        
        
        controller.SetBool("Selected", true);

        Sfx.singleton.PlayMenuOpen();
    }

    public void Hide()
    {
        StartCoroutine(WaitDisable());
    }

    System.Collections.IEnumerator WaitDisable()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
