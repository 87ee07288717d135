/*
 * Gives a sprite, text mesh or other renderer a fadeable Alpha. Awake records the starting
 * transform and colour, and setting Alpha blends from a fully transparent copy of that colour to
 * the colour itself. With ActOnChildren set, the value goes to the GUIVisualElements below instead
 * of being applied here, so a tween can fade a whole group through one property.
 */
using UnityEngine;

public class GUIVisualElement : MonoBehaviour {

	float _alpha;
	
	[HideInInspector] public TextMesh     text_mesh;
	[HideInInspector] public SpriteRenderer sprite_renderer;
	
	[HideInInspector] public Color  orginal_material_color;
    [HideInInspector] public Color orginal_transparent_material_color;
	[HideInInspector] public Vector3  orginal_position;
	[HideInInspector] public Vector3  orginal_local_position;
	[HideInInspector] public Vector3  orginal_scale;

	public bool ActOnChildren;
	GUIVisualElement [] children_elements;

	public float Alpha {
		set {
			_alpha = value;
			setAlpha ();
		}
		get {
			return _alpha;
		}
	}

	//--------------------------------------------------------
	void Awake () {
		
		text_mesh = gameObject.GetComponent<TextMesh> ();
		sprite_renderer = gameObject.GetComponent<SpriteRenderer> ();
		
        orginal_position = transform.position;
        orginal_local_position = transform.localPosition;
        orginal_scale = transform.localScale;
			
		if (ActOnChildren)
			children_elements = transform.GetComponentsInChildren <GUIVisualElement> (false);
		
		SaveStartColors ();	
		
	}

	//--------------------------------------------------------
	void Start () {

		
	}

	//--------------------------------------------------------
	public void SaveStartColors () {
		
		if (sprite_renderer != null)
			orginal_material_color = sprite_renderer.color;
			
		else
		if (renderer) {
						
			if (text_mesh == null)
				orginal_material_color = renderer.material.color;
			else
				orginal_material_color = text_mesh.color;
						
		}
		
		// The same colour with zero alpha, so fading changes only transparency.
		orginal_transparent_material_color = orginal_material_color;
		orginal_transparent_material_color.a = 0.0f;
		
	}
	
	//--------------------------------------------------------
	public void UpdateChildArray ()	{

		if (ActOnChildren)
			children_elements = transform.GetComponentsInChildren <GUIVisualElement> (true);
		
		for (int i=0; i!=children_elements.Length; ++i)
			children_elements[i].SaveStartColors ();
	}

	//--------------------------------------------------------	
	void setAlpha () {
			
		if (ActOnChildren == true) {

			for (int i=0; i!=children_elements.Length; ++i)
				if (children_elements[i] != null && children_elements[i] != this)
					children_elements[i].Alpha = _alpha;

		} else {

			Renderer ren = null;
			// For example, an original alpha of 0.8 and Alpha 0.5 give a colour alpha of 0.4.
			Color color = Color.Lerp (orginal_transparent_material_color, orginal_material_color, _alpha);
			
			if (sprite_renderer != null) {
				
				sprite_renderer.color = color;
				ren = sprite_renderer;
				
			} else

			if (text_mesh != null) {
					
				text_mesh.color = color;
				ren = text_mesh.renderer;
					
			} else
			if (renderer) {
				
				renderer.material.color = color;
				ren = renderer;
			}
			
			if (ren != null) {
							
				// Nearly transparent renderers are switched off so they are not drawn at all.
				if (_alpha < 0.01f) {					
					ren.enabled = false;				
				}
				else
					if (ren.enabled == false)
						ren.enabled = true;
			}
		}
	}
}
