using UnityEngine;

/// <summary>
/// On the "game area" object: when the game scene starts, lays its building prefabs on a grid in a
/// ring around this object, leaving the middle free for the hero, then starts the enemy spawning.
/// </summary>
public class BuildingSpawning : MonoBehaviour {
	public GameObject[] buildings;
	public float spacing = 150;			// between building centres
	public float innerRadius = 150;		// the free middle
	public float outerRadius = 600;
	/// <summary>
	/// Buildings still standing; BuildingExploder lowers it.
	/// </summary>
	public static int BuildingCount;

	void Start() {
		BuildingCount = 0;
		for(float x = -outerRadius; x <= outerRadius; x += spacing) {
			for(float z = -outerRadius; z <= outerRadius; z += spacing) {
				float distance = Mathf.Sqrt(x * x + z * z);
				if(distance < innerRadius || distance > outerRadius) {
					continue;
				}
				GameObject prefab = buildings[Random.Range(0, buildings.Length)];
				Instantiate(prefab, transform.position + new Vector3(x, 0, z), Quaternion.Euler(0, Random.Range(0, 4) * 90, 0));
				BuildingCount++;
			}
		}
		SendMessage("SpawnStart");
	}
}
