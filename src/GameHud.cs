/*
 * Draws the in-game HUD with immediate-mode GUI: destruction total, threat level and goal progress
 * from EnemySpawning, the weapon bar and the grenade count. Awake resets the shared counters.
 * Update ages the floating point popups, and EarningPoints moves and retires them. A GameOver
 * message stops all drawing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A floating "+points" popup. The Vector3 constructor turns a world position into screen
/// coordinates through the main camera.
/// </summary>
public class PointsAdded {
	public int points;
	public Vector2 placement = new Vector2();
	public float startTime;
	public Vector2 startPosition = new Vector2();
	public PointsAdded(int newPoints, Vector2 newPlacement) {
		points = newPoints;
		placement = newPlacement;
		startPosition = placement;
	}
	public PointsAdded(int newPoints, Vector3 newPlacement) {
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(newPlacement);
		placement.x = screenPoint.x;
		placement.y = screenPoint.y;
		points = newPoints;
		startPosition = placement;
	}
}
public class GameHud : MonoBehaviour {
	public GUISkin guiSkin;
	public static int killCount;
	public static int buildingCount;
	public static int destructionValue;

	private bool gameOver;
	public float nativeVerticalResolution = 600f;
	public float nativeHorizontalResolution = 800f;
	private Vector2 pointTargetPosition = new Vector2(240, 20);
	/// <summary>
	/// Static, so other code can queue popups. It is recreated on every Awake, so it must not be
	/// used before the HUD exists.
	/// </summary>
	public static ArrayList PointList = null;
	void Awake() {
		PointList = new ArrayList();
		killCount = 0;
		buildingCount = 0;
		destructionValue = 0;
	}
	void Update() {
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		for(int x = 0; x < PointList.Count; x++) {
			PointsAdded tempPoint = PointList[x] as PointsAdded;
			tempPoint.startTime += Time.deltaTime;            
		}             
	}
	void OnGUI() {
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		if(!gameOver) {
			GUI.skin = guiSkin;
			EarningPoints();
			DestructionValue();
			ThreatLevel();
			ThreatGoal();
			WeaponSelector();
			GrenadeAmount();
		}
	}
	void EarningPoints() {
		if(Time.deltaTime == 0) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		for(int x = 0; x < PointList.Count; x++) {
			PointsAdded tempPoint = PointList[x] as PointsAdded;
			// Each popup slides from its start to (240, 20) over two seconds; at startTime 1 it is
			// halfway. After two seconds it is removed, and x-- keeps the loop from skipping the
			// next entry.
			tempPoint.placement = Vector2.Lerp(tempPoint.startPosition, pointTargetPosition, 
				tempPoint.startTime / 2);
			GUI.Label(new Rect(tempPoint.placement.x, tempPoint.placement.y, 300, 20),
				"+" + tempPoint.points);
			if(tempPoint.startTime > 2) {
				PointList.RemoveAt(x);
				x--;
			}
		}
	}
	void KillCount() {
		string tempString = killCount.ToString();
		while(tempString.Length < 4) {
			tempString = "0" + tempString;
		}
		GUI.Label(new Rect(10, 6, 300, 20), "KILLS: " + tempString, "Game Hud");
	}
	void DestructionValue() {
		string tempString = destructionValue.ToString();
		// Pads to seven digits, so 4321 shows as 0004321.
		while(tempString.Length < 7) {
			tempString = "0" + tempString;
		}
		GUI.Label(new Rect(10, 6, 300, 30), "DESTRUCTION: " + tempString, "Game Hud");
	}
	void ThreatLevel() {
		string tempString = EnemySpawning.threatLevel.ToString();
		GUI.Label(new Rect(10, 36, 300, 30), "THREAT: " + tempString, "Game Hud");
	}
	void ThreatGoal() {
		GUI.Label(new Rect(10, 66, 300, 30), 
			EnemySpawning.CurrentGoalType.ToString() + ": " + EnemySpawning.CurrentGoalAmountEarned.ToString() + "/" + EnemySpawning.CurrentGoalAmountTotal.ToString(), "Game Hud");
	}
	void WeaponSelector() {
		if(!Screen.lockCursor) {
			return;
		}
		// activeWeapon is 1-based and the grid index is 0-based. Slots past the fifth get empty
		// labels.
		int tempIndex = WeaponStateController.activeWeapon - 1;
		string[] weapons = new string[WeaponStateController.totalWeapons];
		for(int x = 0; x < weapons.Length; x++) {
			string tempString = string.Empty;
			if(x == 0) {
				tempString = "1 Slap";
			}
			else if(x == 1) {
				tempString = "2 Rifle";
			}
			else if(x == 2) {
				tempString = "3 Shotgun";
			}
			else if(x == 3) {
				tempString = "4 MiniGun";
			}
			else if(x == 4) {
				tempString = "5 Rocket";
			}
			weapons[x] = tempString;
		}
		// Each button gets 99 pixels, so the bar widens with totalWeapons.
		GUI.SelectionGrid(new Rect(300, 15, weapons.Length * 99, 40), tempIndex, weapons, weapons.Length);
	}
	void GrenadeAmount() {
		GUI.Label(new Rect(580, 560, 300, 30), "Grenades: " + GrenadeThrow.grenadeCount, "Game Hud");
	}
	void GameOver() {
		gameOver = true;
	}
}
