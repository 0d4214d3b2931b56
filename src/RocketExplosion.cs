/*
 * Plays an optional sound when told to explode and reports each collision to the struck object's
 * root as an OnHit message carrying a RayAndHit built from the contact. It removes itself a tenth
 * of a second after spawning.
 */
using UnityEngine;

public class RocketExplosion : MonoBehaviour
{
	float StartTime;
	public AudioClip explosionSound;
	/// <summary>
	/// Stays 10 unless Explode supplies a new value before a collision.
	/// </summary>
	int damage = 10;
	// Use this for initialization
	void Start ()
	{
	}

	void Explode(int newDamage)
	{
		damage = newDamage;

		if (explosionSound)
			AudioSource.PlayClipAtPoint (explosionSound, gameObject.transform.position,1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		StartTime += Time.deltaTime;
		
		if(StartTime > 0.1f)
		{
			// Children are unparented first so they outlive this object's destruction.
			gameObject.transform.DetachChildren();
			Object.Destroy(gameObject);
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		Collider objectStruck = col.collider;
		Vector3 hitPoint = objectStruck.ClosestPointOnBounds(gameObject.transform.position);
		Vector3 direction = hitPoint - gameObject.transform.position;
		direction.Normalize();

		Ray hitRay = new Ray(hitPoint,direction);
		RayAndHit rayHit = new RayAndHit(hitRay,hitPoint,objectStruck,damage);

		objectStruck.transform.root.gameObject.SendMessage("OnHit",rayHit,SendMessageOptions.DontRequireReceiver);

	}
}
