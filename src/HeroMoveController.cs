using UnityEngine;

/// <summary>
/// Moves the hero's CharacterController by the bound Forward, Back, Left and Right keys relative to
/// the camera's heading, at the SPEED upgrade's speed (runMultiplier times that while Run is held),
/// jumps on Jump when grounded and falls with gravity. The hero faces the camera's heading.
/// Stands still while paused and after GameOver.
/// </summary>
public class HeroMoveController : MonoBehaviour {
	public float runMultiplier = 2;
	public float jumpHeight = 30;
	public float gravity = 60;
	private float speed;
	private float verticalSpeed;
	private bool gameOver;
	private CharacterController controller;
	private CollisionFlags collisionFlags;

	void Start() {
		controller = GetComponent<CharacterController>();
		speed = new Upgrade(UpgradeType.SPEED).GetCurrentValue();
	}

	void Update() {
		if(gameOver || Time.timeScale == 0) {
			return;
		}
		Vector3 forward = Camera.main.transform.forward;
		forward.y = 0;
		forward.Normalize();
		Vector3 right = Vector3.Cross(Vector3.up, forward);
		Vector3 direction = Vector3.zero;
		if(Input.GetKey(DataManager.MoveForward)) direction += forward;
		if(Input.GetKey(DataManager.MoveBack)) direction -= forward;
		if(Input.GetKey(DataManager.MoveRight)) direction += right;
		if(Input.GetKey(DataManager.MoveLeft)) direction -= right;
		direction.Normalize();
		if(Input.GetKey(DataManager.MoveRun)) {
			direction *= runMultiplier;
		}

		// v = sqrt(2gh) reaches jumpHeight; on the ground the fall speed starts again from 0.
		if((collisionFlags & CollisionFlags.CollidedBelow) != 0) {
			verticalSpeed = Input.GetKey(DataManager.MoveJump) ? Mathf.Sqrt(2 * jumpHeight * gravity) : 0;
		}
		verticalSpeed -= gravity * Time.deltaTime;
		Vector3 movement = (direction * speed + Vector3.up * verticalSpeed) * Time.deltaTime;
		collisionFlags = controller.Move(movement);
		transform.rotation = Quaternion.LookRotation(forward);
	}

	void GameOver() {
		gameOver = true;
	}
}
