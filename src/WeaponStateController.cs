/*
 * Each component is one weapon slot, identified by weaponNumber, and the static activeWeapon and
 * totalWeapons are shared by every instance, so they decide which slot is drawn and firing. In
 * Start, the first instance to run sets the unlocked count from the saved highest threat. Each
 * instance then loads its damage and cost from upgrades, saves its gun scale and shows or hides
 * its gun. In Update, the active slot counts down its cooldown and fires while the fire key is
 * held. Its switch keys broadcast WeaponUpNow through SendMessage, which reaches each component on
 * this GameObject, so every weapon controller there shows or hides itself. Fire spends hero energy
 * and then either raycasts, spawns a rocket object or runs a delayed slap sphere cast, and each
 * hit's root object receives OnHit.
 */
using UnityEngine;
using System.Collections;

public enum WeaponType
{
	Punch = 0,
	Rifle = 1,
	Shotgun = 2,
	Minigun = 3,
	Rocket = 4,
}

public class WeaponStateController : MonoBehaviour
{

float lastFireTime;

public bool gunOn = true;
public float maxHorizontalAimAngle = 50;

public int energyCost = 10;
public int damage = 10;
public float firingSpeed = 1;
public int numShots = 1;
public float accuracy = 0.01f;

public string aimLocomotionGroup;
public string noAimLocomontionGroup;

public Transform spine;
public Transform rightGun;
public Transform aimTarget;

public WeaponType weaponType;
public AudioClip attackSound;

public AnimationClip gunOnAnimation;
public AnimationClip gunOffAnimation;
public AnimationClip fireAnimation;

public GameObject muzzleFlash;

/// <summary>
/// Slot number from 1 to totalWeapons that is currently drawn; it is static, so it outlives scene
/// loads and is compared against each instance's weaponNumber.
/// </summary>
public static int activeWeapon = 2;
static public int totalWeapons = 2;
public int weaponNumber = 1;

private int switchingWeapon = -1;
private float inSwitchTime;
private float switchingTime = 0.1f;
private bool inTransition{get{return true;}}
private bool inFire{get{return false;}}

private bool holstering;
static bool nextWeaponReset;	// shared: the active weapon changes within the frame

bool gameOver;
public static bool unlocksChecked;

private void SetupGunAnimation(AnimationClip animationClip)
{
	AnimationState state = animation[animationClip.name];
	
	state.wrapMode = WrapMode.Once;
	state.layer = 1;
	
	state.AddMixingTransform(spine);
	state.AddMixingTransform(rightGun);
}

private void Start(){
	// Being static, the flag lets only the first instance to Start read the threat level; later
	// instances and later scenes skip this block.
	if(!unlocksChecked){
		unlocksChecked = true;
		print("totalWeapons::"+totalWeapons);
		int threat;
		DataManager.get(DataManager.HighestThreat,out threat);
		
		// Threat 0 unlocks 2 slots, 1 to 2 unlocks 3, 3 to 4 unlocks 4, and 5 or more unlocks 5;
		// for example, threat 4 gives totalWeapons 4.
		if(threat >= 5){
			totalWeapons = 5;
		}else if(threat >= 3){
			totalWeapons = 4;
		}else if(threat >= 1){
			totalWeapons = 3;
		}else{
			totalWeapons = 2;
		}
		print("totalWeapons::"+totalWeapons);
		// Pulls a remembered slot back inside the unlocked range, so activeWeapon 5 with threat 2
		// becomes 3.
		if(activeWeapon > totalWeapons){
			activeWeapon = totalWeapons;
		}
		print("totalWeapons::"+totalWeapons);
	}
	
	Upgrade dmg = null;
	Upgrade cost = null;
	
	// Rocket only gets its cost and Punch only its damage from upgrades; the values not set here
	// keep what the inspector set.
	if(weaponType == WeaponType.Rifle){
		dmg = new Upgrade(UpgradeType.Rifle);
		cost = new Upgrade(UpgradeType.RifleCost);
	}else if(weaponType == WeaponType.Minigun){
		dmg = new Upgrade(UpgradeType.Minigun);
		cost = new Upgrade(UpgradeType.MinigunCost);
	}else if(weaponType == WeaponType.Shotgun){
		dmg = new Upgrade(UpgradeType.Shotgun);
		cost = new Upgrade(UpgradeType.ShotgunCost);
	}else if(weaponType == WeaponType.Punch){
		dmg = new Upgrade(UpgradeType.Punch);
	}else if(weaponType == WeaponType.Rocket){
		cost = new Upgrade(UpgradeType.RocketCost);
	}
	if(dmg!=null){
		damage = (int)dmg.GetCurrentValue();
	}
	if(cost!=null){
		energyCost = (int)cost.GetCurrentValue();
	}
	
	
	
	// Saved before WeaponUpNow because hiding a gun zeroes its scale and showing restores this
	// value.
	gunScale = rightGun.localScale;
	WeaponUpNow(activeWeapon);
	
	// Every layer except this object's own, so shots and slaps ignore the shooter.
	mask = 1 << gameObject.layer;
	mask = ~mask;
}

/// <summary>
/// Each controller receives this call; only the one whose weaponNumber matches plays its hold pose
/// and takes activeWeapon, while the rest shrink their gun to zero scale.
/// </summary>
public void WeaponUpNow(int toWeapon){
	
	if(toWeapon == weaponNumber){
	
		if(weaponType == WeaponType.Rifle || weaponType == WeaponType.Minigun || weaponType == WeaponType.Shotgun || weaponType == WeaponType.Rocket){
			animation.CrossFadeQueued("rifleHold",0.1f,QueueMode.PlayNow);
		}else if(weaponType == WeaponType.Punch){
			animation.CrossFadeQueued("slapHold",0.1f,QueueMode.PlayNow);
		}
		activeWeapon = toWeapon;
		rightGun.localScale = gunScale;
	}else{
		if(weaponType == WeaponType.Rifle){
			animation.Blend("rifleHold",0,0.1f);
		}
		rightGun.localScale = new Vector3();
	}
}

bool isActive{
get{
	return activeWeapon == weaponNumber;
}
}

private LayerMask mask;
private void Fire(){
	
	// Both the cooldown and the energy are required; with too little energy nothing happens and
	// nothing is spent.
	if(lastFireTime <= 0 && HeroHealthController.energy >= energyCost){
		
		lastFireTime = firingSpeed;
	
		HeroHealthController.energy -= energyCost;
		
		if(attackSound){
			AudioSource.PlayClipAtPoint(attackSound,gameObject.transform.position,0.3f);
		}
		
		// Every pellet shares the single energy charge and sound; for hitscan weapons each pellet
		// draws its own random spread in OnFire.
		for(int i =0;i< numShots;i++){
			if(weaponType == WeaponType.Punch){
				animation.Play("slap");
				StartCoroutine(Slap());
			}else if(weaponType == WeaponType.Rocket){
				Vector3 shootDir = aimTarget.position - rightGun.position;
				shootDir.Normalize();
				
				var flash = Instantiate(muzzleFlash,rightGun.position,new Quaternion()) as GameObject;
				
				flash.SendMessage("Fire",shootDir);
			}else{
				OnFire();
			}
		}
		
	}
}
private void OnFire(){

		Vector3 shootDir = aimTarget.position - rightGun.position;
		shootDir.Normalize();
		
		if(accuracy > 0){
			Vector3 tempSphere = Random.onUnitSphere;
			Vector3 deviation = tempSphere - shootDir;
			// Keeps drawing random unit directions until one lies within accuracy/2 of the aim
			// direction, so accuracy 0.1 accepts only directions within 0.05 of it.
			while(deviation.magnitude > accuracy/2 || (deviation.magnitude > accuracy && Random.value < 0.25f)){
				tempSphere = Random.onUnitSphere;
				deviation = tempSphere - shootDir;
			}
			
			shootDir = tempSphere;
		}
		
		Ray newRay = new Ray(rightGun.position,shootDir);
		
		RaycastHit hit;
		if(Physics.Raycast(newRay,out hit,5000,mask)) {
			
			var flash = Instantiate(muzzleFlash,rightGun.position,new Quaternion()) as GameObject;
			
			flash.SendMessage("Fire",hit.point);
			
			
			if(hit.rigidbody != null){
				
				// Impulse grows with damage, so damage 10 gives a push of 50 along the shot.
				hit.rigidbody.AddForce(newRay.direction * damage * 5,ForceMode.Impulse);
				
			}
			
			
			// Sent to the hit object's root, and DontRequireReceiver lets shots at objects without
			// an OnHit handler pass silently.
			hit.transform.root.SendMessage("OnHit",new RayAndHit(newRay,hit.point,hit.collider,damage),SendMessageOptions.DontRequireReceiver);
			
		}
	
	
}
public void GameOver(){
	gameOver = true;
}
IEnumerator Slap()
{
	var flash = Instantiate(muzzleFlash,rightGun.transform.position,new Quaternion()) as GameObject;
	flash.transform.parent = rightGun.transform;
	

	// The flash is told the slap's play time, which is its clip length divided by its speed.
	flash.SendMessage("StartSlap",animation["slap"].length/animation["slap"].speed);

	// Hits are tested 0.2 seconds after the slap starts rather than on the key press.
	yield return new WaitForSeconds(0.2f);
	
	Vector3 startPosition = new Vector3();
	
	startPosition.x = 0;
	startPosition.z = -10;
	
	// The sweep starts 10 units behind the spine in its local space and runs 19 units forward with
	// radius 12.
	startPosition = spine.TransformPoint(startPosition);
	
	
	Ray newRay = new Ray(startPosition,spine.forward* 19);
	
	// SphereCastAll returns every collider along the sweep, so one slap can hit several targets,
	// and a root with several colliders gets OnHit more than once.
	RaycastHit[] hit = Physics.SphereCastAll(startPosition,12,spine.forward*1,19,mask);
	for(int i =0;i<hit.Length;i++){
		hit[i].transform.root.SendMessage("OnHit",new RayAndHit(newRay,hit[i].point,hit[i].collider,damage),SendMessageOptions.DontRequireReceiver);
	}
	
}

private Vector3 gunScale;

// Update is called once per frame
void Update() {
	
		if(gameOver){
			return;
		}
	
		// While paused, the cooldown is frozen and no input is read.
		if(Time.deltaTime == 0 || Time.timeScale == 0){
			return;	
		}
		
		if(lastFireTime > 0){
			lastFireTime -= Time.deltaTime;	
		}
        if (Input.GetKey(DataManager.MoveFire))
        {
			if(isActive){
				if(lastFireTime <= 0){
					Fire();
				}
			}
        }
		// Only the active slot reads the switch keys, so one controller issues each switch
		// message.
		if(isActive){
		if(Input.GetKey(DataManager.MoveWeapon1)){
			if(activeWeapon != 1){
				SendMessage("WeaponUpNow",1);
				
				
			}
			
		}
		if(Input.GetKey(DataManager.MoveWeapon2)){
			if(activeWeapon != 2){
				SendMessage("WeaponUpNow",2);
				
			}
			
		}
		if(Input.GetKey(DataManager.MoveWeapon3)){
			if(totalWeapons >= 3){
				if(activeWeapon != 3){
					SendMessage("WeaponUpNow",3);
				}
			}
			
		}
		if(Input.GetKey(DataManager.MoveWeapon4)){
			if(totalWeapons >= 4){
				if(activeWeapon != 4){
					SendMessage("WeaponUpNow",4);
				}
			}
			
		}
		if(Input.GetKey(DataManager.MoveWeapon5)){
			if(totalWeapons >= 5){
				if(activeWeapon != 5){
					SendMessage("WeaponUpNow",5);
				}
			}
			
		}
		// Cycles once per press and wraps past the unlocked count, so slot 3 of 3 goes to 1.
		if(Input.GetKey(DataManager.MoveNextWeapon) && !nextWeaponReset){
			nextWeaponReset = true;
			
			int next = activeWeapon + 1;
			
			if(next > totalWeapons){
				next = 1;
			}
			
			SendMessage("WeaponUpNow",next);
		}else if(!Input.GetKey(DataManager.MoveNextWeapon)){
			nextWeaponReset = false;
			
		}
		
		
		}
		
}
}
