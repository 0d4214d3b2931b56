using UnityEngine;

public class CivilianDeathController : MonoBehaviour{

public float adjustedWeight = 1;
public float adjustedForce = 6;
public float ExplosionArea = 50;
 
public int DestructionMin = 20;
public int DestructionMax = 30;

/// <summary>
/// Every child with a collider becomes a loose physics piece removed after 8 s. Then the unit
/// itself is destroyed.
/// </summary>
void Dead(RayAndHit rayAndHit){
    
    Transform[] children = GetComponentsInChildren<Transform>();
    GameObject[] children2 = new GameObject[children.Length];
    for(int i = 0; i < children.Length; i++){
         children2[i] = children[i].gameObject;
     }
    for(int i = 0; i < children.Length; i++){
        if(children2[i].collider != null){
            children2[i].collider.isTrigger = false;
            
            Vector3 futurevol = children2[i].collider.bounds.extents;
            // Mass is the square root of the extents product, e.g. extents 2,2,2 give sqrt(8) =
            // 2.83.
            float mass = futurevol.x * futurevol.y * futurevol.z * adjustedWeight;
            mass = Mathf.Sqrt(mass);
            
            if(children2[i].rigidbody != null){
                DestroyImmediate(children2[i].rigidbody);
            }
            
            children2[i].AddComponent("Rigidbody");
            children2[i].rigidbody.mass = mass;
            children2[i].transform.parent = null;
            children2[i].AddComponent("DestroyUsedPart");
            children2[i].SendMessage("StartClock", 8);
            
            float rayForce = rayAndHit.damage * adjustedForce;
            // Force is damage * adjustedForce, fading out at ExplosionArea from the hit, with an
            // upward modifier of 3.
            children2[i].rigidbody.AddExplosionForce(rayForce, rayAndHit.hitPoint, ExplosionArea, 3.0f);
        }
    }

    Destroy(gameObject);
}

}
