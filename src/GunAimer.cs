/*
 * Turns each aim pivot about its own vertical axis toward aimTarget every LateUpdate. Before
 * aiming, it undoes this object's own yaw change since the last call, so the pivots keep their
 * world heading while the body turns.
 */
using UnityEngine;

public class GunAimer : MonoBehaviour {
	public Transform[] aimPivot;
	public Transform aimWeapon;
	public Transform aimTarget;
	private Vector3 aimDirection = Vector3.zero;
	private LayerMask mask;
	
	public float effect = 1.0f;
	private Vector3 lastForward;
	
	void Start() {
		lastForward = transform.TransformDirection(Vector3.forward);
		mask = 1 << gameObject.layer;
		// Every layer except this object's own.
		mask = ~mask;
	}
	public void LateUpdate() {
		
		if(effect <= 0) {
			return;
		}
		
		RotateTowardsPosition(aimTarget.position);
	}
	void RotateTransformAroundPointInOtherTransformSpace (Transform toRotate, Quaternion rotation, Vector3 pivot, Transform space){       
	  Vector3 tempVector = toRotate.position - pivot;
	  Vector3 temp = -tempVector+space.rotation*(rotation*(Quaternion.Inverse(space.rotation)*tempVector));
	  toRotate.position += temp;
	  toRotate.rotation = space.rotation*rotation*Quaternion.Inverse(space.rotation)*toRotate.rotation; 
	}
	public void RotateTowardsPosition(Vector3 targetPos) {
		float pivotFix = 0;
		// pivotFix is the yaw this object turned since the last call, in degrees from Atan2 of the
		// forward vector. Each pivot is rotated back by it.
		if(lastForward != transform.TransformDirection(Vector3.forward)) {
			Vector3 curForward = transform.TransformDirection(Vector3.forward);
			float curAtan = Mathf.Atan2(curForward.x, curForward.z) * Mathf.Rad2Deg;
			float lastAtan = Mathf.Atan2(lastForward.x, lastForward.z) * Mathf.Rad2Deg;
			pivotFix = lastAtan - curAtan;
			lastForward = curForward;
		}
		for(int x = 0; x < aimPivot.Length; x++) {
			aimPivot[x].transform.Rotate(0, pivotFix, 0);
			Vector3 dir = aimPivot[x].transform.InverseTransformPoint(targetPos);
			float targetAngle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
			// Turning is limited to 200 degrees per second. At 0.02 s per frame, a target 30
			// degrees off turns the pivot only 4 degrees this frame.
			float clampedAngle = 200 * Time.deltaTime;
			float finalAngle = Mathf.Clamp(targetAngle, -clampedAngle, clampedAngle);
			aimPivot[x].transform.Rotate(0, finalAngle, 0);
		}
	}
}
