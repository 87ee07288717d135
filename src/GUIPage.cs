/*
 * Base class for menu pages. Subclasses override Open and Close to run their transitions and raise
 * onOpeningDone and onClosingDone when finished. Child ClickButtons start disabled in Awake and
 * are switched on and off as a group.
 */
using UnityEngine;
using System;

public class GUIPage : MonoBehaviour {

    public enum ePageState { Opening, Open, Closing, Closed }
	
    public Action<eButtonID> onGUIButtonCallback;
    public Action onOpeningDone;
    public Action onClosingDone;
    private ePageState state;


	//------------------------------------------------------
	void Awake () {
		
		DisableButtons ();
	}
	
    void Start() {

        state = ePageState.Closed;
    }

    public void RegisterPage() {
       
    }
		
	//------------------------------------------------------
	public virtual void Open () {

        state = ePageState.Opening;
    }

	//------------------------------------------------------
	public virtual void Close () {
				    
        state = ePageState.Closing;
    }

	//------------------------------------------------------
	protected void EnableButtons () {
				
		// Only buttons whose own GameObject is active are touched; inactive ones keep their
		// enabled flag. Toggling the component also runs its OnEnable or OnDisable, which add or
		// remove its input subscriptions.
		ClickButton[] all_buttons = GetComponentsInChildren <ClickButton> ();
		if (all_buttons != null)
			for (int i=0; i!=all_buttons.Length; ++i)
				if (all_buttons[i].gameObject.activeSelf)
					all_buttons[i].enabled = true;
	}

	//------------------------------------------------------
	protected void DisableButtons () {
				
		ClickButton[] all_buttons = GetComponentsInChildren <ClickButton> ();
		if (all_buttons != null)
			for (int i=0; i!=all_buttons.Length; ++i)
				if (all_buttons[i].gameObject.activeSelf)			
					all_buttons[i].enabled = false;
		
	}

}
