/*
 * Runs a timed particle trail: StartSlap turns emission on for slapTime seconds, and Update
 * unparents the follow object once a third of that time has passed. At zero, Update stops emission
 * and lets the animator destroy the particles.
 */
using UnityEngine;

public class SlapEffects : MonoBehaviour {
	
	public GameObject follow;

	ParticleEmitter followE;
	ParticleAnimator followA;

	float initialTime;
	float timeLeft;

	bool going = true;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
		timeLeft -= Time.deltaTime;

		// With slapTime 3, this holds once timeLeft drops below 2, one second in.
		if(timeLeft < initialTime/1.5f && going)
		{
			follow.transform.parent = null;
		}

		if(timeLeft < 0 && going)
		{
			going = false;
			followE.emit = false;
			followA.autodestruct = true;
		}
	}

	void StartSlap(float slapTime)
	{
		followE = follow.GetComponent("EllipsoidParticleEmitter") as ParticleEmitter;
		followA = follow.GetComponent("ParticleAnimator") as ParticleAnimator;

		initialTime = slapTime;
		timeLeft = slapTime;

		followE.emit = true;
	}

}
