using UnityEngine;

/// <summary>
/// The spawn tester EnemySpawning places where an enemy may appear. After a physics step it tells
/// the "game area" SpawnGood when it touched nothing but the floor; otherwise SpawnBad. Both remove
/// it.
/// </summary>
public class PreSpawnTest : MonoBehaviour {
	private GameObject gameArea;
	private GameObject floor;
	private bool touchedOther;
	private int fixedUpdates;

	void Start() {
		gameArea = GameObject.FindWithTag("game area");
		floor = gameArea.GetComponent<EnemySpawning>().floor;
	}

	void OnTriggerEnter(Collider other) {
		OnTriggerStay(other);
	}

	// Touches before the first FixedUpdate come from the frame it was placed in, beside the
	// enemy copy EnemySpawning measured it by (destroyed at that frame's end), so they don't count.
	void OnTriggerStay(Collider other) {
		if(fixedUpdates > 0 && other.gameObject != floor) {
			touchedOther = true;
		}
	}

	void FixedUpdate() {
		// The first FixedUpdate comes before this tester's first physics step, the second after it.
		fixedUpdates++;
		if(fixedUpdates < 2) {
			return;
		}
		if(touchedOther) {
			gameArea.SendMessage("SpawnBad", gameObject);
		}
		else {
			gameArea.SendMessage("SpawnGood", gameObject);
		}
	}
}
