/*
 * Turns level button input into base selection, troop orders and camera sliding, and reacts only
 * while play is true, which the Game start, pause, resume and end events toggle. On press it
 * either selects a base or starts a camera grab. While held, it either builds up slide velocity or
 * moves the target marker and the movement path. On release it sends troops, raises onBaseClicked
 * or clears the selection, and then hides the path. LateUpdate applies the accumulated velocity to
 * the CameraControl target and lets it decay.
 */
using UnityEngine;
public class GameGUI : MonoBehaviour
{
public static GameGUI singleton;

Vector3 grab_pos;
bool grabbed = false;
float camera_y;

public Camera GUICamera;

Plane ground;

eTouchMode touch_mode = eTouchMode.none;
 Vector3 screen_size;

Vector3 velocity;

public enum eTouchMode
	{
	none,
	slide,
	baseselected,
	target,
	upgrate,
	}

bool play = false;

Base selected_base;
bool base_hit = false;

	void Awake()
	{
	singleton = this;

	// Dragging Parameters
	ground = new Plane(Vector3.up,Vector3.zero);
	// These are reciprocals of the screen size, so MouseToWorld turns the pointer position into
	// fractions of the screen, with width in x and height in z, while y stays 1.
	screen_size = new Vector3(1.0f/Screen.width,1.0f,1.0f/Screen.height);
	}
	
	// Use this for initialization
	void Start ()
	{
	camera_y = Camera.main.transform.position.y;
	
	}

	void OnEnable()
	{
	Game.onGameStart += onGameStart;
	Game.onGamePause += onGamePause;
	Game.onGameResume += onGameResume;
	Game.onGameOver += onGameEnd;
	Game.onGameWon += onGameEnd;
	DaInput.onLevelButtonDown += OnButtonDown;
	DaInput.onLevelButton += OnButton;
	DaInput.onLevelButtonUp += OnButtonUp;
	}

	void OnDisable()
	{
	Game.onGameStart -= onGameStart;
	Game.onGamePause -= onGamePause;
	Game.onGameResume -= onGameResume;
	Game.onGameOver -= onGameEnd;
	Game.onGameWon -= onGameEnd;
	DaInput.onLevelButtonDown -= OnButtonDown;
	DaInput.onLevelButton -= OnButton;
	DaInput.onLevelButtonUp -= OnButtonUp;
	}

	void onGameStart() { play = true; }
	void onGameEnd() { play = false; }
	void onGamePause() { play = false; }
	void onGameResume() { play = true; }

void Update ()
	{
		if(!play) return;
	
	}


	void OnButtonDown(int button)
	{
		if(!play) return;

	Base hit_base = TraceForBase(); 
	 	
			
			// Pressing the base that is already selected keeps it selected. Pressing a base that
			// fails canUserSelect leaves base_hit false, so the press clears the selection and
			// starts a camera slide instead.
			if(hit_base!=null)
			{
				if(hit_base!=selected_base)
				 {
					if(hit_base.canUserSelect())
					{
						if(selected_base!=null)
						{
							selected_base.UnSelect();
							selected_base = null;
						}
					selected_base = hit_base;
					hit_base.Select();
					base_hit = true;
					}
				}else
				{
				base_hit = true;
				}
			}
				if(!base_hit)
				{
					if(selected_base!=null)
					{
						selected_base.UnSelect();
						selected_base = null;
					}
				grabbed =true;
				grab_pos = MouseToWorld();
				}

	}

	void OnButton(int button)
	{
		if(!play) return;

		if(grabbed)
		{
		Vector3 new_pos =  MouseToWorld();
		// The drag step, measured in screen fractions and multiplied by 8, is added opposite to
		// the pointer's movement. Moving right by 0.1 of the screen width adds -0.8 to velocity.x.
		velocity += (grab_pos - new_pos) * 8.0f;
		grab_pos = new_pos;


		}else
		{
		// ramka draga
		Base hit_base = TraceForBase();
		Vector3 target_pos = Vector3.zero;

		Plane p = new Plane(Vector3.up,0.0f);
		float d = 0.0f;

		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		// If no other base is under the pointer, the target is the ground point under the pointer,
		// or zero if the ray misses the plane.
		if(p.Raycast(r,out d))
			{
			target_pos = r.GetPoint(d);
			}


		if(hit_base!=null && selected_base!=null)
			{
			if(hit_base != selected_base)
				{
				if(!Commons._Singleton.GetTargetMarker().activeSelf)
				{

				GameObject marker = Commons._Singleton.GetTargetMarker();
				marker.SetActive(true);
				Sfx.singleton.PlayTargetShow();
				marker.transform.position = hit_base.transform.position;
				}
				// While the pointer is over another base, the path ends at that base's gate.
				target_pos = hit_base._Gate.position;
			}else
			{
			Commons._Singleton.GetTargetMarker().SetActive(false);
			}
			
			}else
			{
			Commons._Singleton.GetTargetMarker().SetActive(false);
			}

		// The path is drawn only when the press started on a base.
		if(base_hit)
		MovePath.singleton.UpdatePath(target_pos);
		}
	}

	void OnButtonUp(int button)
	{
		if(!play) return;

		grabbed = false;
		base_hit = false;

		if(selected_base!=null)
		{
		Base hit_base = TraceForBase(); 
			if(hit_base!=null)
			{
				// Releasing over a different base sends troops and clears the selection. Releasing
				// over the selected base keeps it and raises onBaseClicked. Releasing away from
				// any base clears the selection.
				if(hit_base!=selected_base)
				{
				selected_base.SendTroops(hit_base);
				selected_base.UnSelect();
				selected_base = null;
				Commons._Singleton.GetTargetMarker().SetActive(false);
				}else
				{

					if(Game.onBaseClicked!=null)
					Game.onBaseClicked(selected_base);
				}
			}else
			{
				selected_base.UnSelect();
				selected_base = null;
				Commons._Singleton.GetTargetMarker().SetActive(false);
			}

		}

		
		// ramka draga
		MovePath.singleton.HidePath();

	}

	void LateUpdate()
	{
	if(!play) return;

		if(velocity.magnitude>0.01f)
		{
		// The velocity is scaled by 1.2 when applied and shrinks by 0.9 each frame. A speed of 1.0
		// drops below the 0.01 cutoff after 44 frames, because 0.9 to the 44th power is about
		// 0.0097.
		CameraControl.singleton.Target+= velocity * 1.2f;
		velocity *= 0.9f;
		}
	}

	Base TraceForBase()
	{
			Ray rr = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(rr,out hit,1000.0f))
			{
			// A hit counts only if the Base component sits on the hit transform's own GameObject.
			Base b = hit.transform.gameObject.GetComponent<Base>();
			if(b!=null)
				{
				return b;
				}
			}

			return null;
	}



	Vector3 MouseToWorld()
	{
	Vector3 new_pos = screen_size;
				new_pos.x *= Input.mousePosition.x;
				new_pos.z *= Input.mousePosition.y;
		return new_pos;
	}
	// Przeksztalca koordynaty ekranu na przestrzen kamery GUI
	public Vector3 getScreen2World(Vector3 screen_pos)
	{
	Vector3 pos = screen_pos;
	pos.z = 1.0f;
	// Setting z to 1 places the point one unit in front of the GUI camera.
	return GUICamera.ScreenToWorldPoint(pos);
	}
	// Przelicza koordynaty ze swiata na HUD
	public Vector3 getWorld2HUD(Vector3 world_pos,float depth = 1.0f)
	{
		// The position is projected through the main camera and then unprojected at the given
		// depth in the GUI camera, so HUD items follow objects in the world.
		Vector3 screen_pos = Camera.main.WorldToScreenPoint(world_pos);
		screen_pos.z = depth;
		return GUICamera.ScreenToWorldPoint(screen_pos);
	}
}
