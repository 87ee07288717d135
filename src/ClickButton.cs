/*
 * Turns a sprite-and-text object into a screen button driven by DaInput's global mouse events.
 * While the mouse is held over its collider, hit by a ray from the GUI camera, the button shows
 * the pushed look, plays one click sound and claims the press. Releasing over it arms push.
 * LateUpdate shrinks the button to 95% and calls MenuSystem.OnClickButton only once that shrink
 * has eased back.
 */
using UnityEngine;

public class ClickButton : MonoBehaviour {
			
    private bool disabled;

	private int click;	
	private bool push;
	private bool sfx_played;
	
	RaycastHit hit = new RaycastHit ();
	
	float click_timer;
	float prev_click_timer;
	Vector3 org_scale;	
        
	public eButtonID ButtonID;
	public Transform root;
	
	public SpriteRenderer Body;
	public TextMesh Label;
	
	Sprite _Normal;
	public Sprite _Pushed;
	public Sprite _Disabled;
	
	
	//----------------------------------
	void Awake () {
		
		if (root == null)
			root = transform;
		
		if (Body != null)
			_Normal = Body.sprite;

		org_scale = root.localScale;
	}
	
    void Start() {
		
	}
	
	void OnEnable () {
		
		DaInput.onGUIButtonDown    += OnButtonDown;
	    DaInput.onGUIButton    += OnButton;
		DaInput.onGUIButtonUp    += OnButtonUp;
	}
	
	void OnDisable () {
		
		DaInput.onGUIButtonDown    -= OnButtonDown;
	    DaInput.onGUIButton    -= OnButton;
		DaInput.onGUIButtonUp -= OnButtonUp;
	}	

	//----------------------------------
	void OnButtonDown (int button) {
		
	}


    void OnButton (int button)
    {
        if (disabled)
            return;

        if (collider.Raycast(MenuSystem.singleton.GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100.0F))
		{ 
			// click = 2 is refreshed on every held frame and LateUpdate counts it down. So the
			// press animation keeps growing one frame past the last hit, and the else branch below
			// restores the normal look only once click reaches 0.
			click = 2;
			// Claiming the press stops DaInput from sending this frame's level events.
			DaInput.singleton.EatButton ();
			

            if (Label != null)
                Label.color = Commons._Singleton.PushedButtonTextColor;
			
            if (Body != null && _Pushed != null)
                Body.sprite = _Pushed;

			if (sfx_played == false) {
				sfx_played = true;
				Sfx.singleton.PlayButton ();
			}
		}
		else if (click == 0) {
			
			sfx_played = false;
			
            if (Body != null && _Normal != null)
                Body.sprite = _Normal;


            if (Label != null)
				Label.color = Commons._Singleton.NormalButtonTextColor;
		}
    }
    
	//----------------------------------
    void OnButtonUp(int button)
    {
		// Reset before the disabled check, so a later press on a re-enabled button sounds again.
		sfx_played = false;
		
        if (disabled)
            return;

        if (collider.Raycast (MenuSystem.singleton.GUICamera.ScreenPointToRay (Input.mousePosition), out hit, 100.0F)) {

			push = true;
			DaInput.singleton.EatButton ();
		}

        if (Body != null && _Normal != null)
            Body.sprite = _Normal;
			

		if (Label != null)
			Label.color = Commons._Singleton.NormalButtonTextColor;

    }
	
	//----------------------------------
    void LateUpdate()
    {

		if (click > 0) {
			click--;
			// At a rate of 28 per second and 60 fps, each frame adds about 0.47, so the timer goes
			// 0.47, then 0.93, then clamps to 1 on the third frame.
			click_timer += Time.deltaTime*28.0f;
		}
		else
			click_timer -= Time.deltaTime*28.0f;
		
		click_timer = Mathf.Clamp01 (click_timer);
		if (prev_click_timer != click_timer)
			root.localScale = Vector3.Lerp (org_scale, org_scale * 0.95f, click_timer);
		
		// The click is reported only after the button has scaled back almost to full size.
		if (push && click_timer < 0.02f) {
			push = false;
			MenuSystem.singleton.OnClickButton (ButtonID, gameObject);
		}		
		
    }    		
	
    //----------------------------------
    public void TurnOnOff(bool status)
    {
        if (status)
        {
            if (Body != null && _Normal != null)
                Body.sprite = _Normal;

            disabled = false;
        }
        if (!status)
        {
            if (Body != null && _Disabled != null)
                Body.sprite = _Disabled;
            
			disabled = true;
        }
    }
}
