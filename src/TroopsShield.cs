/*
 * Tints a unit's shield with its race's banner colour and keeps it upright at the unit's HUD
 * position. For the player's race only, onRaceChanged builds a two-step colour pulse, and
 * EnableBlink and DisableBlink set the flag that decides whether the pulse restarts.
 */
using UnityEngine;

public class TroopsShield : MonoBehaviour {
		
	public SpriteRenderer	_Shield;
	public Color			org_shield_color;
	
	GoTweenChain		chain;
	
	bool	blink_enabled;
	int		level;
	
	public Color sprite_color {		
		get {
			return _Shield.color;
		}
		
		set {
			_Shield.color = value;
		}
	}
	
	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	void OnDestroy() {
		if ( chain != null )
			chain.destroy();
	}
	
	void LateUpdate() {
		// LateUpdate runs after every Update, so the HUD projection uses the unit's final position
		// for this frame.
		_Shield.transform.position = GameGUI.singleton.getWorld2HUD( transform.position, 10f );
		_Shield.transform.rotation = Quaternion.identity;
	}
	
	public void onLevelChanged( int _level ) {
		level = _level;
	}
	
	public void onRaceChanged( eRace race ) {
		_Shield.color = Commons._Singleton._BannerColors[ (int)race ];
		org_shield_color = Commons._Singleton._BannerColors[ (int)race ];
		
		if ( Game.singleton == null )
			return;
		
		// The old chain is destroyed before the early returns, so switching to a non-player race
		// also stops an earlier pulse.
		if ( chain != null )
			chain.destroy();
		
		if ( race != Game.singleton.PlayerRace )
			return;
		
		if ( !Application.isPlaying )
			return;
		
		chain = new GoTweenChain();
		chain.id = 1;
		
		chain.append( new GoTween( this, 0.3f, new GoTweenConfig().colorProp( "sprite_color",Commons._Singleton.PushedButtonTextColor).setEaseType(GoEaseType.CubicInOut) ) );
		chain.append( new GoTween( this, 0.2f, new GoTweenConfig().colorProp( "sprite_color", org_shield_color ).setEaseType(GoEaseType.CubicInOut) ) );
		
		blink_enabled = false;
		
		// The chain restarts only while blinking is on, so DisableBlink lets the current pass
		// finish and then stops.
		chain.setOnCompleteHandler( delegate(AbstractGoTween f) {
			if ( blink_enabled )
				chain.restart(true);
		});
	}
	
	public void EnableBlink() {
		// At or above MaxLevel, blinking is turned off instead of started.
		if ( level >= Commons._Singleton.MaxLevel ) {
			blink_enabled = false;
			return;
		}
		
		if ( !blink_enabled && chain != null )
			chain.restart(true);
		
		blink_enabled = true;
	}
	
	public void DisableBlink() {
		blink_enabled = false;
	}
}
