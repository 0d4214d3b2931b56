using UnityEngine;

public class CivilianAI : CivilianAIBase
{
	private bool panic;

	public override void OtherStart(){
		enemyType=EnemyType.Civilian;
	}

	public void Update ()
	{
		base.CheckDistance ();
		// Movement is reset each frame, so this frame's gravity and wandering or fleeing decide
		// the step.
		movement = Vector3.zero;
		ApplyGravity ();
		//if this guy is panicking, run away from damaging enemies
		if (panic) {
			// Colours are resent every frame while panicking; receivers are optional.
			SendMessage ("SetStartColor", Color.yellow, SendMessageOptions.DontRequireReceiver);
			SendMessage ("SetEndColor", Color.black, SendMessageOptions.DontRequireReceiver);
			RunFromEnemy ();
		} else {
			MoveRandom ();
		}
		MakeMovement ();
	}

	public void RunFromEnemy(){
		// Heads for the point opposite the player, at this height.
		Vector3 away = transform.position * 2 - player.position;
		away.y = transform.position.y;
		RotateTowardsPosition (away, rotateSpeed);
		MoveTo (away);
	}

	/// <summary>
	/// Panic is one-way; nothing shown clears it.
	/// </summary>
	public void Panic(){
		panic = true;
	}
}
