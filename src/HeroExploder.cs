/*
 * When the Dead message arrives, spawns hit particles and makes every child collider solid. Each
 * ExplodeParts object is detached, given a 1-mass rigidbody and pushed away from the hero's centre
 * with a force of 4000.
 */
using UnityEngine;

public class HeroExploder : MonoBehaviour {
	public GameObject[] ExplodeParts;
	public GameObject hitParticles;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Dead(RayAndHit rayAndHit) { Explode(); }	// the fatal hit (HeroHealthController)

	void Explode() {
	    if(hitParticles)
	    {
			Instantiate(hitParticles, 
				gameObject.transform.position, new Quaternion());
	    }
		Transform[] allHeroChildren = GetComponentsInChildren<Transform>();
		GameObject[] allHeroParts = new GameObject[allHeroChildren.Length];
		for(int x = 0; x < allHeroChildren.Length; x++) {
			allHeroParts[x] = allHeroChildren[x].gameObject;
		}
		for(int x = 0; x < allHeroChildren.Length; x++) {
			if(allHeroParts[x].collider != null) {
				allHeroParts[x].collider.isTrigger = false;
			}
		}
		foreach(GameObject item in ExplodeParts) {
			item.transform.parent = null;
			item.AddComponent("Rigidbody");
			item.rigidbody.mass = 1;
			// The direction runs from the hero's centre to the part. A part sitting exactly at the
			// centre gets a zero vector and no push.
			Vector3 force = -gameObject.transform.position + item.transform.position;
			force.Normalize();
			force *= 4000;
			item.rigidbody.AddForce(force);
		}
	}
}
