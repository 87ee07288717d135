/*
 * Relays left mouse down, held and up each frame, first to GUI listeners and then to level
 * listeners. A GUI listener that calls EatButton during this Update keeps level listeners from
 * seeing that frame's input. The flag is cleared at the start of each Update, so a claim lasts one
 * frame.
 */
using System;
using UnityEngine;
using Vectrosity;

public class DaInput : MonoBehaviour {
    
	public static DaInput singleton;
	
	public static Action<int> onGUIButtonDown, onGUIButton, onGUIButtonUp;
	public static Action<int> onLevelButtonDown, onLevelButton	, onLevelButtonUp;	
	
	
	bool eat_button;
	

	//------------------------------------------------------------------------------------
	void Awake() {
		
		singleton = this;
	}

	public void EatButton () {
		eat_button = true;
	}
	
	//------------------------------------------------------------------------------------
	void Update() {
		
		eat_button = false;

		if (Input.GetMouseButtonDown (0))
			if (onGUIButtonDown != null)
				onGUIButtonDown (0);
		
		if (Input.GetMouseButton (0))
			if (onGUIButton != null)
				onGUIButton (0);
			
		if (Input.GetMouseButtonUp (0))
			if (onGUIButtonUp != null)
				onGUIButtonUp (0);


		// Checked after the GUI callbacks, which can set it.
		if (eat_button == false) {


			if (Input.GetMouseButtonDown (0))
				if (onLevelButtonDown != null)
					onLevelButtonDown (0);
		
			if (Input.GetMouseButton (0))
				if (onLevelButton != null)
					onLevelButton (0);
			
			if (Input.GetMouseButtonUp (0))
				if (onLevelButtonUp != null)
					onLevelButtonUp (0);
		}

	}
}
