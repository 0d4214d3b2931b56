/*
 * Lives for four unpaused frames above the spawner. During that time it removes the collider
 * component, not the object, from anything it touches whose bounds extend more than a million
 * units along x.
 */
using UnityEngine;

public class EnlargeBugFix : MonoBehaviour {
	private int spawnedSince;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		spawnedSince++;
		if(spawnedSince >= 4) {
			Destroy(gameObject);
		}
	}
	void OnTriggerEnter(Collider other) {
		if(other.bounds.extents.x > 1000000) {
			print("OnTriggerEnter::" + other.bounds.extents + "::" + other.gameObject.transform.root.name 
				+ "::" + other.gameObject.name);
			Destroy(other);
		}
	}
	void OnTriggerStay(Collider other) {
		if(other.bounds.extents.x > 1000000) {
			print("OnTriggerStay::" + other.bounds.extents + "::" + other.gameObject.transform.root.name
				+ "::" + other.gameObject.name);
			Destroy(other);
		}
	}
}
