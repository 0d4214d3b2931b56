/*
 * Stays idle until StartClock sets a lifetime; once that many seconds pass, it sends Destroyed to
 * its object's scripts and destroys the object.
 */
using UnityEngine;

public class DestroyUsedPart : MonoBehaviour{

    private float aliveTime;
    private float startTime = -1;
    
    void Start(){
    
    }
    
    void Update(){
        if(startTime >= 0){
            if(Time.time - startTime >= aliveTime){
                SendMessage("Destroyed", SendMessageOptions.DontRequireReceiver);
                Destroy(gameObject);
            }
        }
    }
    
    void StartClock(float newtime){
        aliveTime = newtime;
        startTime = Time.time;
    }
}
