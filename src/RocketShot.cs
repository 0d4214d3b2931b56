/*
 * Moves a fired rocket each frame along the direction given to Fire. On any collision it spawns
 * the explosion prefab, sends it damage from the rocket-explosion upgrade through an Explode
 * message, then destroys the rocket.
 */
using UnityEngine;

public class RocketShot : MonoBehaviour
{
	bool shotFired;
	Vector3 dir;
	float rocketSpeed = 500;
	public GameObject explosion;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(shotFired)
		{
			// Speed scales with dir's length; a unit dir gives 500 units per second.
			Vector3 moveVec = rocketSpeed * dir * Time.deltaTime;
			gameObject.transform.position += moveVec;
		}
	}
	

	void OnCollisionEnter()
	{
		if(explosion)
		{
			GameObject newExplosion = Object.Instantiate(explosion,gameObject.transform.position,Quaternion.identity)
				as GameObject;
			
			Upgrade explosionDamage = new Upgrade(UpgradeType.ROCKET_EXPLOSION);
			int newDamage = (int)explosionDamage.GetCurrentValue();
				
			newExplosion.SendMessage("Explode",newDamage);
		}
		
		Destroy(gameObject);	
	}
	
	void Fire(Vector3 newDirection)
	{
		shotFired = true;
		dir = newDirection;
	}
}
