/*
 * Flies a projectile from where SetTarget is called to the target's current position over one
 * second, lifting it by _FlyHeight times ten and turning it to face its path. At the end it
 * damages a Unit on the target, leaves a hit effect for three seconds and destroys itself.
 */
using UnityEngine;


public class Arrow : MonoBehaviour
{
    public AnimationCurve _FlyHeight;
    public float _Speed = 1.0f;

    GameObject target;
    Vector3 dir;
    
    float fly_timer;
    Vector3 start_position;
    Vector3 prev_position;
    bool fired;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A target destroyed in flight compares equal to null, and the fired flag then removes the
        // arrow; one never given a target just waits.
        if (target != null)
        {
            Vector3 pos = Vector3.Lerp(start_position, target.transform.position, fly_timer);
            pos += Vector3.up * ( _FlyHeight.Evaluate(fly_timer) * 10.0f );
            transform.position = pos;

            fly_timer += Time.deltaTime;

            if ( fly_timer >= 1.0f )
            {
                TargetHit();
            }
            Vector3 ndir = (pos - prev_position).normalized;
            transform.LookAt(pos + ndir);
            prev_position = pos;
        }
        else
        if (fired)
        {
            GameObject.Destroy(gameObject);
        }
        
	}

    void TargetHit()
    {
        Unit b = target.GetComponent<Unit>();
        if (b != null)
            b.TakeDamage();

        GameObject nfx = (GameObject)Instantiate(Commons._Singleton._ArrowHit);
        nfx.transform.position = transform.position;
        GameObject.Destroy(nfx, 3.0f);
        GameObject.Destroy(gameObject);
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
        dir = transform.forward;

        fly_timer = 0;
        start_position = transform.position;
        prev_position = start_position;

        fired = true;
    }
}
