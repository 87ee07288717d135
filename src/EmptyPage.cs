/*
 * A GUIPage that adds nothing to the base page behaviour.
 */
using UnityEngine;

public class EmptyPage : GUIPage {
	
    void Start() {

	}

    void Update() {
        
    }
}
