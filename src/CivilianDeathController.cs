/*
 * Breaks a dead civilian into physics debris: each collider-bearing object in its hierarchy
 * becomes a free rigidbody flung from the hit point, and the original object is then destroyed.
 */
using UnityEngine;

public class CivilianDeathController : MonoBehaviour{

public float adjustedWeight = 1;
public float adjustedForce = 6;
public float ExplosionArea = 50;
 
public int DestructionMin = 20;
public int DestructionMax = 30;

void Dead(RayAndHit rayAndHit){
    
    Transform[] children = GetComponentsInChildren<Transform>();
    GameObject[] childObjects = new GameObject[children.Length];
    for(int i = 0; i < children.Length; i++){
         childObjects[i] = children[i].gameObject;
     }
    for(int i = 0; i < children.Length; i++){
        if(childObjects[i].collider != null){
            childObjects[i].collider.isTrigger = false;
            
            Vector3 extents = childObjects[i].collider.bounds.extents;
            // Mass is the square root of the half-extent volume times adjustedWeight; extents 2,
            // 2, 2 with weight 1 give sqrt(8), about 2.83.
            float mass = extents.x * extents.y * extents.z * adjustedWeight;
            mass = Mathf.Sqrt(mass);
            
            if(childObjects[i].rigidbody != null){
                // Removed immediately because a second Rigidbody can't be added while one exists.
                DestroyImmediate(childObjects[i].rigidbody);
            }
            
            childObjects[i].AddComponent("Rigidbody");
            childObjects[i].rigidbody.mass = mass;
            childObjects[i].transform.parent = null;
            // Each piece detaches and removes itself 8 seconds later.
            childObjects[i].AddComponent("DestroyUsedPart");
            childObjects[i].SendMessage("StartClock", 8);
            
            float rayForce = rayAndHit.damage * adjustedForce;
            // Force is damage * adjustedForce, fading out at ExplosionArea from the hit, with an
            // upward modifier of 3.
            childObjects[i].rigidbody.AddExplosionForce(rayForce, rayAndHit.hitPoint, ExplosionArea, 3.0f);
        }
    }

    Destroy(gameObject);
}

}
