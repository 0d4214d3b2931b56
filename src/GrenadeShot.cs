/*
 * Counts down three seconds of scaled time from spawn. It then creates the explosion at its own
 * position, sends it Explode with the grenade damage upgrade value cut to an integer, and destroys
 * itself.
 */
using UnityEngine;

public class GrenadeShot : MonoBehaviour {
	public GameObject explosion;
	private float grenadeDelay = 3;
	void Start () {
	
	}
	
	void Update () {
		grenadeDelay -= Time.deltaTime;
		if(grenadeDelay <= 0) {
			GameObject spawnExplosion = Instantiate(explosion, 
				gameObject.transform.position, new Quaternion()) as GameObject;
			Upgrade grenadeExplodeDamage = new Upgrade(UpgradeType.HERO_GRENADE_DAMAGE);
			int damage = (int)grenadeExplodeDamage.GetCurrentValue();
			spawnExplosion.SendMessage("Explode", damage);
			Destroy(gameObject);
		}
	}
}
