/*
 * Keeps a fixed table of civilian and police slots filled around the player and raises the threat
 * level as goals are met. Each empty slot first gets a placeholder sized to the enemy's collider
 * bounds. SpawnGood later swaps the placeholder for the real enemy, or SpawnBad drops it and tries
 * a new spot. Deaths come back through enemyDied or enemyDiedLast, which refill the slot. The
 * static threat and goal fields are what GameHud reads to draw its threat lines.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawning : MonoBehaviour {

	public GameObject civilianPrefab;
	public GameObject[] policePrefabs;
	public GameObject preSpawnTest;
	public GameObject enlargeTest;
	/// <summary>
	/// Counts unpaused frames, not seconds, toward the next enlargeTest spawn, and goes back to
	/// zero at 30.
	/// </summary>
	private int enlargeTime;
	public GameObject floor;
	
	public int civilianOffset = 10;
	public float deSpawnRange = 120f;
	public float spawnRange = 100f;
	public float notSpawnRange = 50f;
	private int totalCivilians = 10;
	private int totalPolice = 10;
	private int spawnCheck = 10;

	/// <summary>
	/// Static copy of deSpawnRange, set in SpawnStart and raised to 12000 once threat level 7 is
	/// reached.
	/// </summary>
	public static float DeSpawnRange = 120f;
	
	/// <summary>
	/// Holds both kinds of enemy: slots below totalCivilians are civilians and the rest are police.
	/// Each slot is null, a placeholder or a live enemy. It is sized once in SpawnStart to 20, so
	/// totalPolice must stay at or below 10.
	/// </summary>
	private GameObject[] civilians;
	/// <summary>
	/// True only while SpawnStart places the first civilians, which lets them appear close to the
	/// player.
	/// </summary>
	private bool innerSpawn;
	
	private Transform player;
	
	public static int threatLevel;
	private int[] threatRaise = {1, 500, 3000, 7000, 15000, 27000, 47000};
	public static float GoalLeft= 1;
	/// <summary>
	/// Goal amount per threat level, indexed like threatRaiseType; the eight entries cover levels 0
	/// to 7.
	/// </summary>
	private int[] goalAmounts = {1, 500, 50, 4000, 80, 12000, 10, 1};
	public static GoalType CurrentGoalType;
	public static int CurrentGoalAmountEarned;
	public static int CurrentGoalAmountTotal=1;
	private GoalType[] threatRaiseType = {GoalType.Hit, GoalType.Destruction, GoalType.Kills, 
		GoalType.Destruction, GoalType.Buildings, GoalType.Destruction, 
		GoalType.FlyerKills, GoalType.BossKills};
	/// <summary>
	/// Must run before any other spawning call, because it creates the slot array and finds the
	/// Player-tagged transform that every spawn position is offset from.
	/// </summary>
	void SpawnStart() {
		threatLevel = 0;
		CurrentGoalType = GoalType.Hit;
		CurrentGoalAmountEarned = 0;
		CurrentGoalAmountTotal = goalAmounts[0];
		civilians = new GameObject[totalCivilians + totalPolice];
		player = GameObject.FindWithTag("Player").transform;
		DeSpawnRange = deSpawnRange;
		innerSpawn = true;
		SpawnCivilians();
		innerSpawn = false;
	}
	
	void SpawnCivilians() {
		for(int x = 0; x < totalCivilians; x++) {
			SpawnEnemy(x, civilianPrefab);
		}
	}
	/// <summary>
	/// Shifts every threshold down by the one just passed. Jumping to level 2 takes threatRaise[1]
	/// = 500, so {1, 500, 3000, …} becomes {-499, 0, 2500, …}.
	/// </summary>
	void SpawnPolice(int newThreat) {
		if(newThreat == 7) {
			totalPolice = 1;
			DeSpawnRange = 12000;
		}
		threatLevel = newThreat;
		if(threatLevel < goalAmounts.Length && threatLevel > 0) {
			int takeDifference = threatRaise[threatLevel - 1];
			CurrentGoalType = threatRaiseType[threatLevel];
			CurrentGoalAmountEarned = 0;
			CurrentGoalAmountTotal = goalAmounts[threatLevel];
			for(int x = 0; x < threatRaise.Length; x++) {
				threatRaise[x] -= takeDifference;
			}
		}
		// Fills the police slots that follow the civilians; slots that are already occupied are
		// skipped inside SpawnEnemy.
		for(int x = totalCivilians; x < totalPolice + totalCivilians; x++) {
			SpawnEnemy(x, getCurrentEnemy());
		}
	}
	void SpawnEnemy(int x, GameObject enemyPrefab) {
		if(civilians[x] == null) {
			Vector3 spawnSpot = Random.insideUnitSphere * spawnRange;
			spawnSpot.y = 0;
			if(!innerSpawn) {
				bool goodSpawn = false;
				// Keeps drawing until the point is farther than notSpawnRange from the centre.
				// With the defaults, this leaves a ring between 50 and 100 units from the player
				// on the ground plane.
				while(!goodSpawn) {
					spawnSpot = Random.insideUnitSphere * spawnRange;
					spawnSpot.y = 0;
					if(Vector3.Distance(spawnSpot, Vector3.zero) > notSpawnRange) {
						goodSpawn = true;
					}
				}
			}
			spawnSpot += player.position;
			// Height comes from the prefab's collider: extents.y 1 and center.y 0.5 give y = 1.5.
			spawnSpot.y = (enemyPrefab.collider.bounds.extents.y) * 2
				- enemyPrefab.collider.bounds.center.y;
			Quaternion rotation = Random.rotation;
			// Zeroing x and z keeps only the y and w parts, which is a turn about the vertical
			// axis.
			rotation.z = 0;
			rotation.x = 0;
			GameObject tempObject = Instantiate(preSpawnTest, spawnSpot, rotation) as GameObject;					//Tester to see if the object is good to be spawned
			// This real instance exists only so that its world-space collider bounds can be
			// measured. The placeholder is fitted to those bounds and takes the slot.
			GameObject tempEnemy = Instantiate(enemyPrefab, spawnSpot, rotation) as GameObject;
			tempObject.transform.localScale = tempEnemy.collider.bounds.extents * 2;
			tempObject.transform.position = tempEnemy.collider.bounds.center;
			tempObject.collider.transform.localScale = tempEnemy.collider.bounds.extents * 2;
			tempObject.renderer.transform.localScale = tempEnemy.collider.bounds.extents * 2;
			Destroy(tempEnemy);
			civilians[x] = tempObject;
		}
	}
	/// <summary>
	/// Clears the slot that matches the placeholder and at once retries at a new random spot,
	/// picking the prefab kind by slot index. The placeholder is destroyed either way.
	/// </summary>
	void SpawnBad(GameObject testObject) {
		for(int x = 0; x < totalCivilians + totalPolice; x++) {
			if((civilians[x] == testObject)) {
				civilians[x] = null;
				if(x < totalCivilians) {
					SpawnEnemy(x, civilianPrefab);
				}
				else {
					SpawnEnemy(x, getCurrentEnemy());
				}
			}
		}
		Destroy(testObject);
	}
	/// <summary>
	/// Places the real enemy at the placeholder's pose, lowered 20 units. It is told its slot index
	/// through setIndex so that it can report back to enemyDied. A placeholder that matches no slot
	/// is simply destroyed.
	/// </summary>
	void SpawnGood(GameObject testObject) {
		bool found = false;
		print("SpawnGood::" + totalPolice);
		for(int x = 0; x < totalCivilians + totalPolice; x++) {
			if((civilians[x] == testObject)) {
				found = true;
				GameObject tempEnemy;
				if(x < totalCivilians) {
					tempEnemy = Instantiate(civilianPrefab, testObject.transform.position, testObject.transform.rotation) as GameObject;
				}
				else {
					tempEnemy = Instantiate(getCurrentEnemy(), testObject.transform.position, testObject.transform.rotation) as GameObject;
				}
				Vector3 position = tempEnemy.transform.position;
				position.y -= 20;
				tempEnemy.transform.position = position;
				tempEnemy.SendMessage("setIndex", x);
				civilians[x] = tempEnemy;
				Destroy(testObject);
			}
		}
		if(!found) {
			Destroy(testObject);
		}
	}
	/// <summary>
	/// Level 0 and level 1 both use the first prefab, and levels past the array reuse the last one.
	/// With 5 prefabs, level 3 gives index 2 and level 7 gives index 4.
	/// </summary>
	GameObject getCurrentEnemy() {
		if(threatLevel == 0) {
			return policePrefabs[0];
		}
		if(threatLevel > policePrefabs.Length) {
			return policePrefabs[policePrefabs.Length - 1];
		}
		return policePrefabs[threatLevel-1];
	}
	void Update () {
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		enlargeTime++;
		if(enlargeTime == 30) {
			Vector3 spawnSpot = gameObject.transform.position;
			spawnSpot.y += 600;
			Instantiate(enlargeTest, spawnSpot, gameObject.transform.rotation);
			enlargeTime = 0;
		}
		// Level 7 is the last entry in the goal tables, so the != 7 check stops the increment from
		// indexing past them.
		if(threatLevel < goalAmounts.Length && CurrentGoalAmountEarned >= CurrentGoalAmountTotal && threatLevel != 7) {
			threatLevel++;
			CurrentGoalType = threatRaiseType[threatLevel];
			CurrentGoalAmountEarned = 0;
			CurrentGoalAmountTotal = goalAmounts[threatLevel];
			// A Buildings goal is capped at the number of buildings that exist. At level 4 the
			// goal is 80, but if only 60 buildings exist the goal becomes 60.
			if(CurrentGoalType == GoalType.Buildings) {
				if(BuildingSpawning.BuildingCount < CurrentGoalAmountTotal) {
					CurrentGoalAmountTotal = BuildingSpawning.BuildingCount;
				}
			}
			CycleOutOldPolice();
			if(threatLevel == 7) {
				totalPolice = 1;
				DeSpawnRange = 12000;
			}
		}
	}
	/// <summary>
	/// Grows the police count by one, up to 10, and fills the new last slot before refilling the
	/// slot of the enemy that died.
	/// </summary>
	void enemyDiedLast(int deadIndex) {
		if(totalPolice < 10) {
			totalPolice++;
			enemyDied(totalPolice + totalCivilians - 1);
		}
		enemyDied(deadIndex);
	}
	void enemyDied(int deadIndex) {
		civilians[deadIndex] = null;
		// An index past the current total stays null. For example, after level 7 cuts police to
		// one, slot 12 is not refilled.
		if(deadIndex < totalCivilians) {
			SpawnEnemy(deadIndex, civilianPrefab);
		}
		else if(deadIndex < totalCivilians + totalPolice) {
			SpawnEnemy(deadIndex, getCurrentEnemy());
		}
	}
	void CycleOutOldPolice() {
		for(int x = totalCivilians; x < totalCivilians + totalPolice; x++) {
			// Placeholders have no CivilianAIBase and are skipped. Police below the current level
			// are given 8 to 14 seconds before DestroyUsedPart acts.
			if(civilians[x] != null) {
				CivilianAIBase civilian = civilians[x].GetComponent("CivilianAIBase") as CivilianAIBase;
				if(civilian != null) {
					if(civilian.policeLevel < threatLevel) {
						civilians[x].AddComponent("DestroyUsedPart");
						civilians[x].SendMessage("StartClock", Random.Range(8f, 14f));
					}
				}
			}
		}
	}
	/// <summary>
	/// A coroutine: it waits three seconds of scaled time, then loads Scene4.
	/// </summary>
	public IEnumerator GameWon() {
		yield return new WaitForSeconds(3);
		Application.LoadLevel("Scene4");
	}
	void Alert() {
	}
}
