/*
 * Emits one dust particle just above the left or right foot and plays a footstep sound. It uses
 * the soldier foot particle system fetched from Commons at Start.
 */
using UnityEngine;

public class UnitFx : MonoBehaviour {

    ParticleSystem foot_particles;

    public Transform _FootR;

    public Transform _FootL;

	void Start () {
        foot_particles = Commons._Singleton._SoliderFootParticles;
    }

    void FootHitL()
    {
        // The arguments are position, zero velocity, size 1, lifetime 10 and white.
        foot_particles.Emit( _FootL.position + Vector3.up * 0.1f, Vector3.zero, 1, 10, Color.white );

        Sfx.singleton.PlayFootSteeps();
    }

    void FootHitR()
    {
        foot_particles.Emit(_FootR.position + Vector3.up * 0.1f, Vector3.zero, 1, 10, Color.white);

        Sfx.singleton.PlayFootSteeps();
    }
}
