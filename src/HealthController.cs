using UnityEngine;

/// <summary>
/// An enemy's health. Every hit sends Panic (optional receiver); the hit that reaches 0 sends Dead
/// with its RayAndHit, once.
/// </summary>
public class HealthController : MonoBehaviour {
	public float maxHealth = 100;
	public float health;
	private bool dead;

	void Awake() {
		health = maxHealth;
	}

	void OnHit(RayAndHit rayAndHit) {
		if(dead) {
			return;
		}
		health = Mathf.Max(health - rayAndHit.damage, 0);
		SendMessage("Panic", SendMessageOptions.DontRequireReceiver);
		if(health <= 0) {
			dead = true;
			SendMessage("Dead", rayAndHit);
		}
	}
}
