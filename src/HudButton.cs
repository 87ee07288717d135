/*
 * Each late frame, moves this object to the HUD point over ButtonRoot's world position and shifts
 * it by Przesuniecie. ButtonRoot must be set before this runs.
 */
using UnityEngine;
public class HudButton : MonoBehaviour
{
	[HideInInspector]
	public GameObject ButtonRoot;
	public Vector3 Przesuniecie;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void LateUpdate ()
	{
	 transform.position = GameGUI.singleton.getWorld2HUD(ButtonRoot.transform.position ) + Przesuniecie;
	}


}
