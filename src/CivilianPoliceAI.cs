/*
 * Specialises the base agent for police units. On start it rolls a subtype from per-level
 * probability tables and retunes stats to match. Each frame it rebuilds the movement vector,
 * wanders until a threat is active, then attacks, with dodgers sidestepping first, and the closing
 * MakeMovement call applies whatever the steps added.
 */
using UnityEngine;

public class CivilianPoliceAI:CivilianAIBase{

    bool threatColorSet = false;

    bool isDodging = false;
    float dodgeTimer = 0;
    Vector3 dodgeMove;
    float dodgeDistance;
    float waitTime = 0;
    float dodgeDelay = 0.3f;
    float dodgeReset = 1.5f;
    /// <summary>
    /// A full 80-unit dodge at 400 units per second takes 0.2 seconds.
    /// </summary>
    float dodgeTotal = 80;
    float dodgeSpeed = 400;

    /// <summary>
    /// Columns are police levels 1 to 6; the four rows stack into cumulative ranges of one random
    /// roll.
    /// </summary>
    float[] jumperChance = 	        {0.1f,  0.5f,   0.3f, 	0.2f,	0,		0 		};
    float[] dodgerChance = 			{0,		0,		0,		0.2f,	0,		0.5f	};
    float[] meleeChance = 			{0,		0,		0.15f,	0.25f,	0,		0  		};
    float[] flyChance = 			{0,		0,		0,		0,		0.15f,	0.5f	};

    public override void OtherStart(){
        
        enemyType = EnemyType.Normal;

        if(policeLevel == 7){
            enemyType = EnemyType.Boss;
        }
        
        // Levels 1 to 6 roll a subtype, and level 7 keeps Boss. At level 4, a roll of 0.3 passes
        // 0.2 but falls below 0.4, giving Dodger, while a roll of 0.65 or more leaves the unit
        // Normal.
        if(policeLevel <= jumperChance.Length){
            
            float chance = Random.value;
            if(chance < jumperChance[policeLevel-1]){
                enemyType = EnemyType.Jumper;
                // At a third of 60, Jump(150) gives sqrt(2*150*20), about 77 units per second.
                gravity = gravity/3;
            }
            else if(chance < jumperChance[policeLevel-1] + dodgerChance[policeLevel-1]){
                enemyType = EnemyType.Dodger;
            }
            else if(chance < jumperChance[policeLevel-1] + dodgerChance[policeLevel-1] + meleeChance[policeLevel-1]){
                enemyType = EnemyType.Melee;
                
                // Melee units close to 35 units, move twice as fast, strike with no aim time and
                // deal half damage.
                aimDistance = 35;
                moveSpeed = moveSpeed * 2;
                aimTime = 0;
                attackTime = 0.3f;
                attackToMoveDelay = 0.3f;
                damage = damage/2;
                
                // Hides the gun models by scaling them to zero and shows the sword models at
                // 0.625.
                Transform[] children = GetComponentsInChildren<Transform>();
                
                    for(int i = 0; i < children.Length; i ++){
                        
                        if(children[i].gameObject.name == "military gun R" || children[i].gameObject.name == "military gun L"){
                            Vector3 newScale =  Vector3.zero;
                            children[i].localScale = newScale;
                        }
                        else if(children[i].gameObject.name == "sword scaling R" || children[i].gameObject.name == "sword scaling L"){
                            Vector3 newScale;
                            newScale = new Vector3();
                            newScale.x = 0.625f;
                            newScale.y = 0.625f;
                            newScale.z = 0.625f;
                            children[i].localScale = newScale;
                        }
                    }
            }
            else if(chance < jumperChance[policeLevel-1] + dodgerChance[policeLevel-1] + meleeChance[policeLevel-1] + flyChance[policeLevel-1]){
                enemyType = EnemyType.Flyer;

                // A flyer's aimTime sets the gap between its bombs.
                moveSpeed = 300;
                damage = damage/4;
                aimTime = 0.6f;
                attackTime = 2.5f;
                rotateSpeed = 260;
            }
        }
    }

    public override void SpecialAttack(Ray ray, Collider collided){
    }
    
    /// <summary>
    /// Movement is cleared, gravity is applied, behaviour steps add to movement, and MakeMovement
    /// moves once. Collision checks here see last frame's flags.
    /// </summary>
    public void Update(){

        CheckDistance();

        movement = new Vector3(0, 0, 0);
        ApplyGravity();

        // waitTime keeps every unit wandering for its first 3 seconds, even when a threat is
        // already active.
        waitTime += Time.deltaTime;
        if(IsCollided()){
            if(enemyType == EnemyType.Melee || enemyType == EnemyType.Boss){
                if(IsGrounded()){
                    Jump(20);
                }
            }
        }

        if(EnemySpawning.threatLevel > 0 && waitTime > 3){
            if(!threatColorSet){
                SendMessage("SetStartColor", Color.red, SendMessageOptions.DontRequireReceiver);
                SendMessage("SetEndColor", Color.black, SendMessageOptions.DontRequireReceiver);
            }
            if(enemyType == EnemyType.Dodger){
                
                DodgeBehavior();
                if(!isDodging){
                    GoAttack();
                }
            }
            else{
                GoAttack();
            }
            
            if(enemyType == EnemyType.Jumper){
                if(IsGrounded()){
                    Jump(150);
                }
            }
        }
        else{
            MoveRandom();
        }

        MakeMovement();
    }

    /// <summary>
    /// A dodge triggers when the aim target is within 30 units, or within 20 of the player when the
    /// active weapon is 1. After dodgeDelay of continuous threat, it casts dodgeTotal units to each
    /// side and dashes toward the side with more room; a missed ray reads 0 and counts as fully
    /// open.
    /// </summary>
    void DodgeBehavior(){
        if(!isDodging){
            bool dodge = false;
            
            if(WeaponStateController.activeWeapon != 1){
                dodge = (AimTargetDistance() < 30);
            }
            else{
                dodge = (gameObject.collider.bounds.center - player.position).magnitude < 20;
            }

            if(dodge){
                
                dodgeTimer+= Time.deltaTime;
                if(dodgeTimer >= dodgeDelay){
                    // The timer must climb from -1.5 to 0.3 (1.8 seconds of threat) before the
                    // next dodge.
                    dodgeTimer = -dodgeReset;
                    MoveToLayer(30);
                    Vector3 raypos = gameObject.collider.bounds.center;
                    Ray ray = new Ray(raypos, transform.right);
                    RaycastHit rayhit;
                    Physics.Raycast(ray, out rayhit, dodgeTotal);
                    float cast1 = rayhit.distance;
                    if(cast1 == 0){
                        cast1 = dodgeTotal;
                    }

                    ray = new Ray(raypos, transform.right * -1);
                    Physics.Raycast(ray, out rayhit, dodgeTotal);
                    float cast2 = rayhit.distance;
                    if(cast2 == 0){
                        cast2 = dodgeTotal;
                    }

                    if(cast1 == cast2){
                        if(Random.value < 0.5){
                            dodgeMove = transform.right; 
                            dodgeDistance = cast1;
                        }
                        else{
                            dodgeMove = transform.right * -1;
                            dodgeDistance = cast2;
                        }
                    }
                    else if(cast1 < cast2){
                        dodgeMove = transform.right * -1;
                        dodgeDistance = cast2;
                    }
                    else{
                        dodgeMove = transform.right; 
                        dodgeDistance = cast1;
                    }

                    isDodging = true;
                    MoveToLayer(10);
                }
            }
            else if(dodgeTimer <= 0){
                dodgeTimer+= Time.deltaTime;
            }
            else{
                // A partial wait is dropped once the threat goes away.
                dodgeTimer = 0;
            }
        }
        else{
            dodgeDistance-= dodgeSpeed * Time.deltaTime;
            movement += dodgeMove * dodgeSpeed *Time.deltaTime;

            if(dodgeDistance <= 0){
                isDodging = false;
            }
        }
    }

}
