/*
 * Shows up to three colored bars laid end to end, each showing one side's share of a total, across
 * the x range of _Bounds. Each Add method creates its bar from the prefab as a child, and
 * UpdateBars only includes bars that have been added. UpdateBars works out the shared maximum and
 * places each present bar after the previous one in the order red, green, blue.
 */
using UnityEngine;
public class TroopsBars : MonoBehaviour
{
	public Bounds _Bounds;

	public GameObject _BarPrefab;

	public Color BarColorRed;
	public Color BarColorGreen;
	public Color BarColorBlue;

	private ProgressBar bar_red;
	private ProgressBar bar_green;
	private ProgressBar bar_blue;
// Use this for initialization
	void Start ()
	{

	}
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void AddRedBar ()
	{

	GameObject newbar = (GameObject)GameObject.Instantiate(_BarPrefab);
	newbar.transform.parent = transform;
	// The bar sits half a unit behind the parent along local z.
	newbar.transform.localPosition = - Vector3.forward * 0.5f;
	newbar.name = "Red Bar";
	bar_red = newbar.GetComponent<ProgressBar>();
	bar_red.Color = BarColorRed;
	bar_red.SetBounds(_Bounds.min.x,_Bounds.max.x);
	}

	public void AddGreenBar ()
	{

	GameObject newbar =  (GameObject)GameObject.Instantiate(_BarPrefab);
	newbar.transform.parent = transform;
	newbar.transform.localPosition = - Vector3.forward * 0.5f;
	newbar.name = "Green Bar";
	bar_green = newbar.GetComponent<ProgressBar>();
	bar_green.Color = BarColorGreen;
	bar_green.SetBounds(_Bounds.min.x,_Bounds.max.x);
	}

	public void AddBlueBar ()
	{

	GameObject newbar = (GameObject)GameObject.Instantiate(_BarPrefab);
	newbar.transform.parent = transform;
	newbar.transform.localPosition = - Vector3.forward * 0.5f;
	newbar.name = "Blue Bar";
	bar_blue = newbar.GetComponent<ProgressBar>();
	bar_blue.Color = BarColorBlue;
	bar_blue.SetBounds(_Bounds.min.x,_Bounds.max.x);
	}

	public void UpdateBars(float value_r,float value_g,float value_b)
	{
	// The maximum sums only the positive values. For r=3, g=1 and b=0, the maximum is 4, red spans
	// 0 to 3, green spans 3 to 4 and blue spans 4 to 4.
	float max = Mathf.Max(0.0f,value_r) + Mathf.Max(0.0f,value_g) + Mathf.Max(0.0f,value_b);

	float counter = 0.0f;
	if(bar_red!=null)
		{
		// Only the red bar is removed when its value drops to zero or below. Destroy takes effect
		// at the end of the frame, so the bar is still updated in this call, and later calls see
		// it as null.
		if(value_r<=0.0f)
		{
		Destroy(bar_red.gameObject);
		}
	bar_red._Maximum = max;
	bar_red._ValueStart = counter;
	bar_red._ValueEnd = counter + value_r;
	counter+=Mathf.Max(0.0f,value_r);
	bar_red.UpdateBar();
	}

		if(bar_green!=null)
		{
	bar_green._Maximum = max;
	bar_green._ValueStart = counter;
	bar_green._ValueEnd = counter + value_g;
	counter+=Mathf.Max(0.0f,value_g);
	bar_green.UpdateBar();
		}

	if(bar_blue!=null)
		{
	bar_blue._Maximum = max;
	bar_blue._ValueStart = counter;
	bar_blue._ValueEnd = counter + value_b;
	counter+=Mathf.Max(0.0f,value_b);
	bar_blue.UpdateBar();
		}


}

	void OnDrawGizmos()
	{
	// Draws the bar area in the editor, offset from this object's position.
	Gizmos.DrawWireCube(transform.position+_Bounds.center,_Bounds.size);
	}

}
