/*
 * Tracks the hero's health and a static energy pool, and sets maxima and regeneration from
 * upgrades when enabled. While the shield is on, hits drain energy at a multiplied rate and only
 * the overflow reaches health. At zero health it sends GameOver to the "controller" object and to
 * itself, then sends Dead with the fatal hit for HeroExploder.
 */
using UnityEngine;

public class HeroHealthController : MonoBehaviour {
	public float maxHealth = 100;
	[HideInInspector]
	public float health;		// Current health
	public float energyRegen = 2;
	public bool energyShieldOn = true;
	private float energyShieldMultiplier = 10;
	public GameObject energyShield;
	private float shieldDisplayTime = .5f;
	private float shieldDisplayTimeLeft;
	public GameObject hitParticles;
	public AudioClip hitSound;
	public float maxEnergy = 100;
	public static float energy;
	private bool gameOver;
	private bool toggleShieldReset;
	public float normalizedHealth {
		get {
			return health / maxHealth;
		}
	}
	public float normalizedEnergy {
		get {
			return energy / maxEnergy;
		}
	}
	void OnEnable() {
		Upgrade maxHealthModifier = new Upgrade(UpgradeType.HERO_HEALTH);
		Upgrade maxEnergyModifier = new Upgrade(UpgradeType.HERO_ENERGY);
		Upgrade energyRegenModifier = new Upgrade(UpgradeType.HERO_REGENERATION);
		maxHealth = maxHealthModifier.GetCurrentValue();
		maxEnergy = maxEnergyModifier.GetCurrentValue();
		energyRegen = energyRegenModifier.GetCurrentValue();
		Upgrade energyShieldMultiplierModifier = new Upgrade(UpgradeType.HERO_NO_SHIELD);
		energyShieldMultiplier = energyShieldMultiplierModifier.GetCurrentValue();
		// An upgrade value of -1 means no shield: it starts off, and the toggle key is ignored.
		if(energyShieldMultiplier == -1) {
			energyShieldOn = false;
		}
		health = maxHealth;					// What it should start with
		energy = maxEnergy;
	}
	void Update() {
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		energy += Time.deltaTime*energyRegen;
		energy = Mathf.Clamp(energy, 0, maxEnergy);
		
		if(shieldDisplayTimeLeft > 0) {
			shieldDisplayTimeLeft -= Time.deltaTime;
			
			// For half a second after a hit, the shield texture scrolls diagonally and is then
			// hidden.
			Vector2 offset = energyShield.renderer.material.mainTextureOffset;
			offset.y += Time.deltaTime*0.6f;
			offset.x += Time.deltaTime*0.6f;
			energyShield.renderer.material.mainTextureOffset = offset;
			if(shieldDisplayTimeLeft <= 0) {
				// Get rid of shield from material
				energyShield.renderer.enabled = false;
			}
		}
		// toggleShieldReset makes one key press flip the shield once. It clears only after the key
		// is released.
		if(Input.GetKey(DataManager.MoveEnergyShield) && !toggleShieldReset 
			&& energyShieldMultiplier != -1) {
			toggleShieldReset = true;
			energyShieldOn = !energyShieldOn;
		}
		else if(!Input.GetKey(DataManager.MoveEnergyShield)) {
			toggleShieldReset = false;
		}
	}
	void EnergyDown(float lessEnergy) {
		energy -= lessEnergy;
		energy = Mathf.Clamp(energy, 0, maxEnergy);  
	}
	void OnHit(RayAndHit rayAndHit) {
		if(!gameOver) {
			if(energyShieldOn == true) {
				shieldDisplayTimeLeft = shieldDisplayTime;
				energyShield.renderer.enabled = true;
				// With a multiplier of 10, 30 energy and a 5-damage hit, energy drops to -20. The
				// shield switches off and 20 / 10 = 2 health is lost. Energy stays negative until
				// the next Update clamps it.
				float damage = rayAndHit.damage*energyShieldMultiplier;
				energy -= damage;
				if(energy <= 0) {
					energyShieldOn = false;
					float leftOverDamage = energy*-1;
					leftOverDamage /= energyShieldMultiplier;
					health -= leftOverDamage;
					health = Mathf.Clamp(health, 0, maxHealth);
				}
			}
			else {
				health -= rayAndHit.damage;
				health = Mathf.Clamp(health, 0, maxHealth);
			}
			if(health <= 0) {
				gameOver = true;
				GameObject tempObject = GameObject.Find("controller");
				tempObject.SendMessage("GameOver");
				SendMessage("GameOver");
			}
		    if(hitParticles)
		    {
				Instantiate(hitParticles, rayAndHit.hitPoint, 
					Quaternion.LookRotation(-rayAndHit.ray.direction));
		    }
			if(hitSound) {
				AudioSource.PlayClipAtPoint(hitSound, rayAndHit.hitPoint, .6f);
			}
			
			// Dead is sent after the particles and sound so that the effects still play on the
			// fatal hit.
			if(health <= 0)
			{
				SendMessage("Dead", rayAndHit, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// Ends the game without damage effects and without sending Dead.
	/// </summary>
	void KillSelf() {
		health = 0;
		gameOver = true;
		GameObject tempObject = GameObject.Find("controller");
		tempObject.SendMessage("GameOver");
		SendMessage("GameOver");
	}
}
