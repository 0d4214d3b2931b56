/*
 * Drives a police or civilian enemy each frame through shared steering, shooting, bombing and
 * scoring helpers that a subclass calls from its own Update. Callers add to the movement vector
 * through MoveTo, MoveRandom, GoAttack or dodging. MakeMovement then adds gravity or hover lift
 * and passes the total to the CharacterController, whose returned collision flags drive IsGrounded
 * and IsCollided on the next frame. Attack pacing lives in lastAttackTime: AimAndShoot and FlyMove
 * stamp it, and GoAttack and TryShoot compare it against aimTime, attackTime and
 * attackToMoveDelay. Dead and Destroyed report to the game area object with the slot number given
 * through setIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CivilianAIBase : MonoBehaviour{

public EnemyType enemyType;
public float rotateSpeed = 120;
public float aimTime = 1;
public float attackTime = 3;
public float attackToMoveDelay = 0.3f;

public float aimAngle = 5;
public float aimDistance = 500;

public LayerMask mask;

public int policeLevel;

public float moveSpeed = 20;
public float gravity = 60;
public int damage = 5;

/// <summary>
/// Start sets this to 2, so a walker's first turn toward the player waits until 2 + aimTime +
/// attackToMoveDelay seconds of game time, which is 3.3 with the defaults.
/// </summary>
public float lastAttackTime;
/// <summary>
/// Player position captured when aiming starts; the shot goes to this point after the aim delay,
/// not to where the player has since moved.
/// </summary>
private Vector3 lastAttackPos;

public Transform player;
private Transform aimTarget;

public Transform weapon;
public GameObject muzzleFlash;
public GameObject bombDrop;

Transform nextMovePos;

GameObject gameArea;

public Vector3 movement;

public Vector3 randomMoveDirection = Vector3.zero;
public float randomMoveTime;
int index = -1;

float verticalSpeed;
public CharacterController characterController;
public CollisionFlags collisionFlags;
float flyHeight = 375;
 
public int DestructionMin = 20;
public int DestructionMax = 30;
// Use this for initialization
void Start () {
    // Spreads hover heights over 300 to 450 (375 plus or minus 75), so each flyer hovers at its
    // own height.
    flyHeight += (Random.value - 0.5f)*150;
    player = GameObject.FindWithTag("Player").transform;
    aimTarget = GameObject.FindWithTag("AimTarget").transform;
    gameArea = GameObject.FindWithTag("game area");
    // The raycast mask is every layer except 30; the agent moves itself onto layer 30 around its
    // own raycasts so they pass through its own colliders.
    mask = (1 << 30);
    mask =~ mask;

    if (animation["enemyAim"])
    {
        animation.Blend("enemyAimFinished", 1, 0);
        animation.Blend("enemyAim", 0, 0);
    }
    lastAttackTime = 2;

    characterController = GetComponent("CharacterController") as CharacterController;
        
    // The subclass hook runs last, so it can overwrite the values set above and any inspector
    // values.
    OtherStart();
}

public virtual void OtherStart(){
}

public virtual void SpecialAttack(Ray ray, Collider collided){
}

public void setIndex(int ind){

    index = ind;
}

/// <summary>
/// Sets the layer on this object and every descendant, walking the hierarchy with an explicit
/// stack.
/// </summary>
public void MoveToLayer (int layer){

    Stack <Transform> moveChildren = new Stack <Transform> ();
    moveChildren.Push(gameObject.transform);
    
    while(moveChildren.Count != 0){
        Transform thisChild = moveChildren.Pop();
        thisChild.gameObject.layer = layer;
        foreach(Transform next in thisChild){
            moveChildren.Push(next);
        }
    }

}

public float AimTargetDistance(){
    return (aimTarget.position - gameObject.collider.bounds.center).magnitude;
}

/// <summary>
/// Flyers only steer and bomb here. Others wait out aimTime plus attackToMoveDelay after the last
/// attack, then turn toward the player; a shot is tried only once the turn is within aimAngle
/// degrees and the full aimTime + attackTime cooldown has passed.
/// </summary>
public void GoAttack () {
    if(enemyType == EnemyType.Flyer){
        FlyMove ();
    }
    else if (Time.time > lastAttackTime + aimTime + attackToMoveDelay) {
        float angle = RotateTowardsPosition (player.transform.position, rotateSpeed);
        if (Mathf.Abs(angle) <= aimAngle && lastAttackTime + aimTime + attackTime < Time.time) {
            TryShoot();
        }
    }
}

/// <summary>
/// Distance is measured on the ground plane. After the cooldown, a bomb run starts within 200 units
/// and the flyer turns toward the player. Thrust is along transform.up, which is the flyer's
/// heading under the x rotation that MakeMovement pins at 90.
/// </summary>
public void FlyMove(){
    Vector3 playerPos = player.position;
    playerPos.y = 0;
    Vector3 myPosCopy = gameObject.transform.position;
    myPosCopy.y = 0;
    Vector3 direction = playerPos - myPosCopy;
    float distance = direction.magnitude;

    if(lastAttackTime + aimTime + attackTime < Time.time){

        if(distance < 200){
            StartCoroutine(CarpetBomb());
            lastAttackTime = Time.time;
        }
        RotateTowardsFly (player.transform.position, rotateSpeed);
    }
    direction.Normalize();

    movement+= gameObject.transform.up * moveSpeed * Time.deltaTime;
}

/// <summary>
/// Drops three bombs 30 units below the agent, aimTime seconds apart, and tells each one its damage
/// through Fire.
/// </summary>
public IEnumerator CarpetBomb(){
    int i = 0;
    while (i < 3){
        Vector3 bombPos = gameObject.transform.position;
        bombPos.y -= 30;
        GameObject bomb = Instantiate(bombDrop, bombPos, new Quaternion()) as GameObject;
        bomb.SendMessage("Fire", damage);
        yield return new WaitForSeconds(aimTime);
        i++;
    }
}

/// <summary>
/// A side collision or an expired leg picks a new heading. Otherwise the agent turns in place, and
/// only when it faces within 1 degree does it move at half speed and count down the leg's time.
/// </summary>
public void MoveRandom () {

    if(IsCollided() || randomMoveTime <= 0){
        GetNextRandomMove();
    }
    else{
        float angle = RotateTowardsPosition (randomMoveDirection + gameObject.transform.position, rotateSpeed);
        if (Mathf.Abs(angle) <= 1) {
            randomMoveTime = randomMoveTime - Time.deltaTime;
            movement+= randomMoveDirection * (moveSpeed/2) * Time.deltaTime;
        }
    }
}

public void GetNextRandomMove(){

    // Normalising turns the random point inside the circle into a unit ground direction; each leg
    // lasts 6 to 12 seconds.
    Vector2 circle = Random.insideUnitCircle;
    Vector3 direction = new Vector3(circle.x, 0, circle.y);
    direction.Normalize();
    randomMoveDirection = direction;

    randomMoveTime = Random.Range(6f, 12f);
}

/// <summary>
/// A negative result (ray missed, or something other than the player was hit) and a target beyond
/// aimDistance both lead to walking toward the player's ground position, gated by the post-attack
/// delay; otherwise aiming starts.
/// </summary>
public void TryShoot () {

    float distance = CanShootTarget();
    if (distance < 0) {
        if(Time.time > lastAttackTime + aimTime + attackToMoveDelay){
            Vector3 destination = player.position;
            destination.y = 0;
            MoveTo(destination);
        }
    }
    else if(distance > aimDistance){
        if(Time.time > lastAttackTime + aimTime + attackToMoveDelay){
            Vector3 destination = player.position;
            destination.y = 0;
            MoveTo(destination);
        }
    }
    else {
        StartCoroutine(AimAndShoot());
    }
}

public float CanShootTarget () {

    MoveToLayer(30);
    float distance = CanShootTargetFromPosition(weapon.position);
    MoveToLayer(10);

    return distance;
}

/// <summary>
/// Returns the hit distance when the first thing hit is part of the player's hierarchy, -2 when
/// something else blocks, -1 when nothing is hit within 3000 units, and 27 when the start is
/// exactly at the player.
/// </summary>
public float CanShootTargetFromPosition (Vector3 fromPosition)
{

    Vector3 direction = player.position - fromPosition;

    if (direction.magnitude > 0) {
        direction.Normalize ();
        Ray ray = new Ray (fromPosition, direction);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit, 3000.0f, mask)) {
            if (hit.collider.transform.root == player) { 
                return hit.distance;
            } else {
                return -2;
            }
        }
    } else {
        return 27;
    }

    return -1;
}

public void MoveTo(Vector3 location){
    
    Vector3 direction = location - gameObject.transform.position;
    direction.Normalize();
    movement+= direction * moveSpeed * Time.deltaTime;
}

/// <summary>
/// Must run after every behaviour step in a frame: it adds the vertical part, calls
/// CharacterController.Move once and stores the flags read by IsGrounded and IsCollided.
/// </summary>
public void MakeMovement(){

    if(Time.deltaTime > 0){
        // Rolling speed is units per second divided by 30; 0.5 units in a 0.02 s frame is 25 units
        // per second, so about 0.83. The guard skips the division while deltaTime is 0.
        animation["rolling"].speed = (movement.magnitude/Time.deltaTime)/30;
    }

    Vector3 gravityvector = new Vector3();
    if(enemyType != EnemyType.Flyer){
        gravityvector = new Vector3(0, verticalSpeed * Time.deltaTime, 0);
    }
    else{
        Vector3 temprot = gameObject.transform.localEulerAngles;
        temprot.x = 90;
        gameObject.transform.localEulerAngles = temprot;

        if(gameObject.transform.position.y < flyHeight){
            gravityvector = new Vector3(0, 80 * Time.deltaTime, 0);
        }
    }
    movement+= gravityvector;
    collisionFlags = characterController.Move(movement);
}

/// <summary>
/// Turns about local z, which under the pinned pitch is the flyer's vertical axis. The turn is
/// clamped to rotateSpeed degrees per second, but the full remaining angle is returned.
/// </summary>
public float RotateTowardsFly(Vector3 targetPos, float rotateSpeed){
    Vector3 targetLocalPos = transform.InverseTransformPoint(targetPos);
    float angle = Mathf.Atan2( targetLocalPos.x, targetLocalPos.z ) * Mathf.Rad2Deg;
    angle = -angle;

    float clampedAngle = rotateSpeed * Time.deltaTime;
    float finalAngle = Mathf.Clamp(angle, -clampedAngle, clampedAngle);
    transform.Rotate(0, 0, finalAngle);
    return angle;
}

/// <summary>
/// On a side collision, it first casts 300 units along transform.up and turns by the heading of the
/// hit normal in local space. It then yaws toward the target by at most rotateSpeed * deltaTime
/// degrees (2.4 at 120 in a 0.02 s frame) and returns the unclamped angle.
/// </summary>
public float RotateTowardsPosition(Vector3 targetPos, float rotateSpeed){

    if(IsCollided()){
        MoveToLayer(30);
        Ray ray = new Ray(transform.position, transform.up);
        RaycastHit hit;
        
        // With no hit the normal is zero, and Atan2(0, 0) gives a zero turn.
        Physics.Raycast (ray, out hit, 300);

        Vector3 hitNormal = hit.normal;
        hitNormal = transform.InverseTransformDirection(hitNormal);
        float newangle = Mathf.Atan2( hitNormal.x, hitNormal.z ) * Mathf.Rad2Deg;
        transform.Rotate(0, newangle, 0);
        MoveToLayer(10);
    }

    Vector3 targetLocalPos = transform.InverseTransformPoint(targetPos);
    float angle = Mathf.Atan2( targetLocalPos.x, targetLocalPos.z ) * Mathf.Rad2Deg;

    float clampedAngle = rotateSpeed * Time.deltaTime;
    float finalAngle = Mathf.Clamp(angle, -clampedAngle, clampedAngle);
    transform.Rotate(0, finalAngle, 0);
    return angle;
}

/// <summary>
/// Blends into the aim pose over aimTime, then fires one masked ray at the stored point. On a hit
/// it spawns the flash, sends OnHit with the damage to the hit object's root and calls
/// SpecialAttack.
/// </summary>
public IEnumerator AimAndShoot () {

    lastAttackPos = player.position;
    lastAttackTime = Time.time;
    animation.Blend("enemyAim", 1, aimTime);
    animation.Blend("enemyAimFinished", 0, aimTime * (1.0f/1.5f));
    yield return new WaitForSeconds (aimTime);
    
    animation.Blend("enemyAimFinished", 1, attackToMoveDelay);
    animation.Blend("enemyAim", 0, attackToMoveDelay);
    
    Vector3 dir = lastAttackPos - weapon.position;
    dir.Normalize ();
    Ray ray = new Ray (weapon.position, dir);
    
    MoveToLayer(30);
    RaycastHit hit;
    if (Physics.Raycast (ray, out hit, 3000.0f, mask)) {
        GameObject flash = Instantiate (muzzleFlash, weapon.position, new Quaternion()) as GameObject;
        flash.SendMessage ("Fire", hit.point);
        hit.transform.root.SendMessage("OnHit", new RayAndHit(ray, hit.point, hit.collider, damage), SendMessageOptions.DontRequireReceiver);
        
        SpecialAttack (ray, hit.collider);
    }
    MoveToLayer(10);
}

public bool IsGrounded () {
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }

public bool IsCollided () {
        return (collisionFlags & CollisionFlags.CollidedSides) != 0;
    }

/// <summary>
/// Adds the launch speed sqrt(2gh) that reaches the given height; h 20 with gravity 60 gives about
/// 49 units per second.
/// </summary>
public void Jump (float targetJumpHeight) {
        float jumpHeight = Mathf.Sqrt(2 * targetJumpHeight * gravity);
        verticalSpeed += jumpHeight;
    }

public void ApplyGravity () {
        if(enemyType != EnemyType.Flyer){

            if (IsGrounded()) {
                verticalSpeed = 0.0f;
            }
            else {
                verticalSpeed-= gravity * Time.deltaTime;
            }
        }
    }

public void CheckDistance () {

    float dist = Vector3.Distance(transform.position, player.position);
    if(dist > EnemySpawning.DeSpawnRange && enemyType != EnemyType.Flyer){
        Destroyed();
        Destroy (gameObject);
    }
}

/// <summary>
/// Random.Range with int bounds excludes the max, so the base award is 20 to 29. Melee and jumper
/// awards are scaled by 1.5 and truncated (25 becomes 37), and flyer awards are doubled.
/// </summary>
public void Dead () {

    GameHud.killCount++;

    Vector3 screenPos = Camera.main.WorldToScreenPoint(gameObject.transform.position);

    int destructionPoints = Random.Range(DestructionMin, DestructionMax);

    if(enemyType == EnemyType.Melee || enemyType == EnemyType.Jumper){
        destructionPoints = (int)(destructionPoints*1.5);
    }
    if(enemyType == EnemyType.Flyer){
        destructionPoints *= 2; 
    }
    GameHud.PointList.Add(new PointsAdded(destructionPoints, gameObject.transform.position));
    GameHud.destructionValue+= destructionPoints;

    Upgrade armor = new Upgrade(UpgradeType.Energy);
    HeroHealthController.energy += armor.GetCurrentValue();

    // Only the active goal type counts this kill; flyer and boss goals count only matching types.
    if(EnemySpawning.CurrentGoalType == GoalType.Kills){
        EnemySpawning.CurrentGoalAmountEarned ++;
    }
    else if(EnemySpawning.CurrentGoalType == GoalType.Destruction){
        EnemySpawning.CurrentGoalAmountEarned += destructionPoints;
    }
    else if(EnemySpawning.CurrentGoalType == GoalType.FlyerKills){
        if(enemyType == EnemyType.Flyer){
            EnemySpawning.CurrentGoalAmountEarned ++;
        }
    }
    else if(EnemySpawning.CurrentGoalType == GoalType.BossKills){
        if(enemyType == EnemyType.Boss){
            EnemySpawning.CurrentGoalAmountEarned ++;
        }
    }

    // On the first boss kill, the won flag is stored, stats are saved and the game is won; later
    // boss kills report through enemyDiedLast.
    if(policeLevel == 7){

        int won = 0;
        DataManager.get(DataManager.WonGame, out won);

        if(won == 0){
            won = 1;
            GameObject controller = GameObject.FindWithTag("controller");
            controller.SendMessage("SaveStats");
            DataManager.save(DataManager.WonGame, won);
            gameArea.SendMessage("GameWon");
        }
        else{
            gameArea.SendMessage("enemyDiedLast", index);        
        }
    }
    else{
        gameArea.SendMessage("enemyDied", index);
    }
}

/// <summary>
/// Reports removal to the game area without scoring.
/// </summary>
public void Destroyed () {

    gameArea.SendMessage("enemyDied", index);
}

}
