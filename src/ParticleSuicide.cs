/*
 * Destroys its own GameObject once the attached ParticleSystem's duration has elapsed.
 */
using UnityEngine;

public class ParticleSuicide : MonoBehaviour
{
	void Start()
	{
		ParticleSystem particle = this.GetComponent<ParticleSystem>();
		Destroy( this.gameObject, particle.duration );
	}
}
