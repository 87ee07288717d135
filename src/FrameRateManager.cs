/*
 * Caps the frame rate at 60 and measures frames per second over half-second windows of real time.
 */
using UnityEngine;

public class FrameRateManager : MonoBehaviour {
		
	private double updateInterval = 0.5;
		
	private bool show_fps = true;

	private float lastInterval;
	private float frames;
	private float fps;
	
    private double oldTime;
    private double deltaTime;
    private double curTime;
	
	void Start () {
		
        deltaTime =  1.0 / 60.0;
		
        Application.targetFrameRate = 60;        
	}

	void Update () {

		if ( Input.touchCount == 3 )
			show_fps = !show_fps;
		
		frames++;
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow > lastInterval+updateInterval ) {
			
			// For example, 30 frames counted across 0.5 seconds of real time give fps = 60.
			fps = frames / (timeNow-lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}		
	}
}
