/*
 * Tracks damage to a building's destructible parts, and when a part's health runs out, replaces it
 * with four shrunken, darkened, flung copies of its largest collider. OnHit finds the destructible
 * that holds the hit collider, subtracts damage, awards random points to the HUD and goal
 * counters, and calls breakPart. It also plays hit effects for any hit. The first part to break
 * counts the building as destroyed and calls addPhysics, which gives every remaining part a
 * rigidbody and timed removal. Start must run before any hit, because it sizes the per-part health
 * array.
 */
using UnityEngine;

public class BuildingExploder : MonoBehaviour
{

	private float[] healthParts;
	private Vector3[] lastVelocity;
	private Vector3[] lastAngleVelocity;
	public float adjustedWeight = 1.0f;
	public GameObject[] houseFloor;
	public GameObject[] destructibles;
	private float adjustedForce = 800;
	private float hitSpeed = 40.0f;
	private float health = 20.0f;
	private float maxHealth = 20.0f;
	public GameObject settleParticles;
	public GameObject hitParticles;
	public GameObject houseDeadParticles;
	public AudioClip hitSound;
	public AudioClip houseDeadSound;
	private bool physicsAdded;
	private GameObject gameFloor;

	void  Start ()
	{
		// Floor pieces are unparented, so later changes to this object's transform no longer move
		// them.
		for (int i = 0; i < houseFloor.Length; i++) {
			houseFloor [i].transform.parent = null;
		}
		// These arrays run parallel to destructibles by index, and each part starts at maxHealth.
		healthParts = new float[destructibles.Length];
		lastVelocity = new Vector3[destructibles.Length];
		lastAngleVelocity = new Vector3[destructibles.Length];
		for (int i = 0; i < healthParts.Length; i++) {
			lastVelocity [i] = new Vector3 ();
			lastAngleVelocity [i] = new Vector3 ();
			healthParts [i] = maxHealth;
		}
	}
	
	void  FixedUpdate ()
	{
	}

	void  OnHit (RayAndHit rayAndHit)
	{
		bool found = false;
		// The search stops at the first part whose hierarchy contains the hit collider. A hit on
		// no part still applies the building-wide effects below.
		for (int i = 0; i < destructibles.Length && !found; i++) {
			if (destructibles [i] != null && rayAndHit.hitCollider.gameObject.transform.IsChildOf (destructibles [i].transform)) {
				found = true;
				// Parts at zero or below are skipped, so each part scores and breaks at most once.
				// For example, 20 health minus 25 damage gives -5, which breaks it.
				if (healthParts [i] > 0) {
					healthParts [i] -= rayAndHit.damage;
					if (healthParts [i] <= 0) {
						// The integer Range excludes its upper bound, so the award is 25 to 39.
						int additive = UnityEngine.Random.Range (25, 40);
						GameHud.PointList.Add (new PointsAdded (additive, gameObject.transform.position));
						GameHud.destructionValue += additive;
						if (EnemySpawning.CurrentGoalType == GoalType.Destruction) {
							EnemySpawning.CurrentGoalAmountEarned += additive;
						}
						breakPart (destructibles [i]);
					}
				}
			}
		}
		// While the threat level is zero, the first hit raises it to 1 and sets a destruction goal
		// of 500.
		if (EnemySpawning.threatLevel == 0) {
			EnemySpawning.threatLevel = 1;
			EnemySpawning.CurrentGoalType = GoalType.Destruction;
			EnemySpawning.CurrentGoalAmountTotal = 500;
			EnemySpawning.CurrentGoalAmountEarned = 0;
		}
		health -= rayAndHit.damage;
		health = Mathf.Clamp (health, 0.0f, maxHealth);
		if (hitParticles) {
			// The particles face back along the incoming ray.
			Instantiate (hitParticles, rayAndHit.hitPoint, Quaternion.LookRotation (-rayAndHit.ray.direction));
		}
		if (hitSound) {
			AudioSource.PlayClipAtPoint (hitSound, rayAndHit.hitPoint, 0.6f);
		}
	}

	//break a given part into smaller objects
	private void  breakPart (GameObject broken)
	{
		// The largest child is chosen by the product of its half-extents, which is proportional to
		// bounds volume. Ties keep the earlier child, and index 0 is used if no child has positive
		// volume.
		Component[] partColliders = broken.GetComponentsInChildren (typeof(Collider));
		float currentVolumetric = 0.0f;
		int thisElement = 0;
		//find largest child collider in the part - can only break based on one
		for (int i = 0; i < partColliders.Length; i++) {
			Collider collided = partColliders [i] as Collider;
			Vector3 theseExtents = collided.bounds.extents;
			float thisVolumetric = theseExtents.x * theseExtents.y * theseExtents.z;
			if (thisVolumetric > currentVolumetric) {
				thisElement = i;
				currentVolumetric = thisVolumetric;
			}
		}
		GameObject main = partColliders [thisElement].gameObject;
		//instanatiate the piece into four pieces - split across the smallest 
		GameObject[] parts = new GameObject[4];
		string sizeArea = "x";
		//find the smallest plane
		if (main.transform.lossyScale.x <= main.transform.lossyScale.y && main.transform.lossyScale.x <= main.transform.lossyScale.z) {
			sizeArea = "x";
		} else if (main.transform.lossyScale.y <= main.transform.lossyScale.x && main.transform.lossyScale.y <= main.transform.lossyScale.z) {
			sizeArea = "y";
		} else {
			sizeArea = "z";
		}
		Vector3 newScale = main.transform.lossyScale;
		//simple way to cut down during break - works on a rectangular building the best, but ok for most
		if (sizeArea == "x") {
			newScale.y /= 2;
			newScale.z /= 2;
		} else if (sizeArea == "y") {
			newScale.x /= 2;
			newScale.z /= 2;
		} else if (sizeArea == "z") {
			newScale.y /= 2;
			newScale.x /= 2;
		}
		for (int i = 0; i < parts.Length; i++) {
			parts [i] = Instantiate (main, main.transform.position, main.transform.rotation) as GameObject;
			// Copies are made at the scene root, so this world scale applies directly as their
			// local scale.
			parts [i].transform.localScale = newScale;
			Vector3 adjusted = new Vector3 ();
			// Odd i takes the positive side of the first split axis, and i of 2 or more takes the
			// positive side of the second, so i = 0..3 covers all four quadrants.
			if (i % 2 == 1) {
				if (sizeArea == "x") {
					adjusted.z = newScale.z;
				} else if (sizeArea == "y") {
					adjusted.x = newScale.x;
				} else if (sizeArea == "z") {
					adjusted.x = newScale.x;
				}
			} else {
				if (sizeArea == "x") {
					adjusted.z = -newScale.z;
				} else if (sizeArea == "y") {
					adjusted.x = -newScale.x;
				} else if (sizeArea == "z") {
					adjusted.x = -newScale.x;
				}
			}
			if (i / 2 >= 1) {
				if (sizeArea == "x") {
					adjusted.y = newScale.y;
				} else if (sizeArea == "y") {
					adjusted.z = newScale.z;
				} else if (sizeArea == "z") {
					adjusted.y = newScale.y;
				}
			} else {
				if (sizeArea == "x") {
					adjusted.y = -newScale.y;
				} else if (sizeArea == "y") {
					adjusted.z = -newScale.z;
				} else if (sizeArea == "z") {
					adjusted.y = -newScale.y;
				}
			}
			// For scale (1,2,3) and i=3, the offset is (0,1,1.5), the centre of one quadrant of
			// the original 1x4x6 block.
			adjusted /= 2;
			//adjust the local position based on local/global shift
			parts [i].transform.position += parts [i].transform.TransformDirection (adjusted);
			parts [i].AddComponent ("Rigidbody");
			Vector2 mainTex = parts [i].renderer.material.mainTextureScale;
			// Tiling is halved to match the halved size, and the colour is darkened to a fifth.
			mainTex.x /= 2;
			mainTex.y /= 2;
			parts [i].renderer.material.mainTextureScale = mainTex;
			Color mainColor = parts [i].renderer.material.color;
			mainColor.r /= 5;
			mainColor.g /= 5;
			mainColor.b /= 5;
			parts [i].renderer.material.color = mainColor;
			parts [i].rigidbody.AddForce (Random.onUnitSphere * adjustedForce, ForceMode.Impulse);
			parts [i].rigidbody.AddTorque (Random.onUnitSphere * adjustedForce, ForceMode.Impulse);
			// Pieces get a StartClock value of 8, while the parts left standing get 30 in
			// addPhysics.
			parts [i].AddComponent ("DestroyUsedPart");
			parts [i].SendMessage ("StartClock", 8);
			// These effects fire once per piece, because physicsAdded is only set after the loop.
			if (!physicsAdded && houseDeadParticles != null) {
				Instantiate (houseDeadParticles, main.transform.position, new Quaternion ());
			}
			//play a sound
			if (!physicsAdded && houseDeadSound != null) {
				AudioSource.PlayClipAtPoint (houseDeadSound, gameObject.transform.position, 0.7f);
			}
		}
		Destroy (broken);
		broken = null;
		// This guard makes the building-level counts and addPhysics happen once per building.
		if (!physicsAdded) {
			physicsAdded = true;
			GameHud.buildingCount += 1;
			BuildingSpawning.BuildingCount--;
			if (EnemySpawning.CurrentGoalType == GoalType.Buildings) {
				EnemySpawning.CurrentGoalAmountEarned++;
			}
			addPhysics ();
		}
	}
	
	private void  addPhysics ()
	{
		// Parts that have already been destroyed are null and are skipped. The slam effect is
		// added only at Simple quality or above.
		for (int i = 0; i < destructibles.Length; i++) {
			if (destructibles [i] != null) {
				destructibles [i].AddComponent ("Rigidbody");
				if (QualitySettings.currentLevel >= QualityLevel.Simple) {
					destructibles [i].AddComponent ("ObjectSlamEffect");
					destructibles [i].SendMessage ("SetHitParticles", settleParticles);
				}
				destructibles [i].AddComponent ("DestroyUsedPart");
				destructibles [i].SendMessage ("StartClock", 30);
			}
		}
	}
}
