/*
 * Smoothly follows the point held in the public Target field. Each LateUpdate clamps Target to the
 * _MinMax box on x and z, eases a look-at point toward it, then eases the camera toward that point
 * plus the Delta offset and aims at the look-at point. The two SmoothDamp stages, 0.05 s and 0.2
 * s, make the camera trail its focus.
 */
using UnityEngine;
using Vectrosity;

public class CameraControl : MonoBehaviour {

	public static CameraControl singleton;

	public Vector3 Target;
	public Vector3 Delta;
	
	public Bounds _MinMax;
	
	Vector3 target_pos;
	Vector3 camera_pos;	
	Vector3 target_velocity;
	Vector3 camera_velocity;
	
	bool play;


	void Awake () {
	
		singleton = this;
			
		// Both points start at rest, so the first frame has no glide in from the origin.
		target_pos = Target;
		camera_pos = target_pos + Delta;		
	}
	
	void OnEnable () {	
		Game.onGameStart +=onGameStart;
		Game.onGameOver += onGameEnd;
		Game.onGameWon += onGameEnd;		
	}

	void OnDisable () {
		Game.onGameStart -=onGameStart;
		Game.onGameOver -= onGameEnd;
		Game.onGameWon -= onGameEnd;
	}

	void onGameStart () {
		play = true;
	}
	
	void onGameEnd () {
		play = false;
	}

	//------------------------------------------------------------------------------------
	public void LateUpdate () {

		Target.x = Mathf.Clamp (Target.x, _MinMax.min.x, _MinMax.max.x);
		Target.z = Mathf.Clamp (Target.z, _MinMax.min.z, _MinMax.max.z);
		target_pos = Vector3.SmoothDamp (target_pos, Target, ref target_velocity, .05f);
		camera_pos = Vector3.SmoothDamp (camera_pos, target_pos + Delta, ref camera_velocity, .2f);

		transform.position = camera_pos;
		transform.LookAt (target_pos);
	}	
	
	public Vector3 GetCameraPosition () {
		return target_pos;
	}
	
	void OnDrawGizmos () {
		Gizmos.DrawWireCube (_MinMax.center, _MinMax.size);
	}

}
