using UnityEngine;

/// <summary>
/// Routes GUI button clicks and the back key (Escape) to whoever listens.
/// </summary>
public class MenuSystem : MonoBehaviour
{
    public static MenuSystem singleton;

    public Camera GUICamera;

    public System.Action<eButtonID, GameObject> onClickButton;
    public System.Action<KeyCode> onKeyButton;

    protected virtual void Awake()
    {
        singleton = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            if (onKeyButton != null)
                onKeyButton(KeyCode.Escape);
    }

    /// <summary>
    /// Called by ClickButton once its release animation is done.
    /// </summary>
    public void OnClickButton(eButtonID id, GameObject sender)
    {
        if (onClickButton != null)
            onClickButton(id, sender);
    }
}
