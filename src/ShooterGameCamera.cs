using UnityEngine;

/// <summary>
/// Third-person camera: the mouse turns it around the player, it stands behind and above the player,
/// and it puts the aim target where its forward ray first hits something other than the player, or
/// at the end of its range (the RANGE upgrade).
/// </summary>
public class ShooterGameCamera : MonoBehaviour {
	public Transform player;
	public Transform aimTarget;
	public float horizontalAimingSpeed = 300;	// degrees per unit of mouse movement per second
	public float verticalAimingSpeed = 300;
	public bool yInvert;
	public float maxVerticalAngle = 60;
	public Vector3 pivotOffset = new Vector3(0, 20, 0);	// above the player's position
	public Vector3 camOffset = new Vector3(0, 10, -60);	// from the pivot, in the camera's frame
	public LayerMask obstacles = 1;	// what the camera can't stand behind: the Default layer
	private float angleH;
	private float angleV;
	private float range;
	private LayerMask mask;

	void Start() {
		angleH = player.eulerAngles.y;
		range = new Upgrade(UpgradeType.RANGE).GetCurrentValue();
		mask = ~(1 << player.gameObject.layer);
	}

	void LateUpdate() {
		if(Time.timeScale == 0 || !Screen.lockCursor) {
			return;
		}
		angleH += Input.GetAxis("Mouse X") * horizontalAimingSpeed * Time.deltaTime;
		angleV += Input.GetAxis("Mouse Y") * verticalAimingSpeed * Time.deltaTime * (yInvert ? -1 : 1);
		angleV = Mathf.Clamp(angleV, -maxVerticalAngle, maxVerticalAngle);
		// Pitching up is a negative x angle.
		transform.rotation = Quaternion.Euler(-angleV, angleH, 0);
		Vector3 pivot = player.position + pivotOffset;
		Vector3 back = transform.rotation * camOffset;
		RaycastHit hit;
		// The floor or a building between the player and the camera pulls it in.
		if(Physics.Raycast(pivot, back, out hit, back.magnitude, obstacles)) {
			back = back.normalized * (hit.distance - 1);
		}
		transform.position = pivot + back;

		Ray ray = new Ray(transform.position, transform.forward);
		if(Physics.Raycast(ray, out hit, range, mask)) {
			aimTarget.position = hit.point;
		}
		else {
			aimTarget.position = ray.GetPoint(range);
		}
	}
}
