using UnityEngine;

public class GrenadeThrow : MonoBehaviour {
	private int damage = 10;
	private float lastFireTime;
	private float firingSpeed = 1.5f;
	/// <summary>
	/// Static so the HUD can read it. Start overwrites the 300 with the upgrade value.
	/// </summary>
	public static int grenadeCount = 300;
	public Transform aimTarget;
	public GameObject grenadePrefab;
	private bool gameOver;
	// Use this for initialization
	void Start () {
		Upgrade tempModifier = new Upgrade(UpgradeType.HERO_GRENADE_AMOUNT);
		grenadeCount = (int)tempModifier.GetCurrentValue();
	}
	
	// Update is called once per frame
	void Update () {
		if(gameOver) {
			return;
		}
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		// Holding the key throws once every 1.5 seconds while grenades remain.
		if(lastFireTime > 0) {
			lastFireTime -= Time.deltaTime;
		}
		if(Input.GetKey(DataManager.MoveGrenade)) {
			Throw();
		}
	}
	public void GameOver() {
		gameOver = true;
	}
	void Throw() {
		if(lastFireTime <= 0 && grenadeCount > 0) {
			lastFireTime = firingSpeed;
			grenadeCount--;
			Vector3 targetPosition = aimTarget.position - gameObject.transform.position;
			float targetDist = Mathf.Sqrt(targetPosition.x*targetPosition.x +
				targetPosition.z*targetPosition.z);
			// Lifts the throw for higher targets. A level target gives sqrt(0.5), about 0.71, and
			// a target at 45 degrees up gives sqrt(1.5), about 1.22. Straight up or down counts as
			// level, and a target steeply below gives 0, so the grenade is dropped.
			float aimMod = targetDist > 0 ? targetPosition.y / targetDist : 0;
			aimMod += 0.5f;
			aimMod = Mathf.Sqrt(Mathf.Max(aimMod, 0));
			print("aimMod::" + aimMod);
			GameObject tempGrenade = Instantiate(grenadePrefab, 
				gameObject.transform.position, new Quaternion()) as GameObject;
			tempGrenade.rigidbody.WakeUp();
			// An instant impulse along the aim direction, scaled by 350 × aimMod.
			tempGrenade.rigidbody.AddForce(targetPosition.normalized*350*aimMod,
				ForceMode.Impulse);
		}
	}
}
