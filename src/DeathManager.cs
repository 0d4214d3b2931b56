/*
 * Polls the listed health controllers each frame. When an active one first drops to 0 or below,
 * its slot is cleared so Die is sent only once, and a level reload is scheduled.
 */
using UnityEngine;
using System.Collections;

public class DeathManager : MonoBehaviour {
    
    public HealthController[] entities;
    public ProgressBar[] progressBars;
    
    void Update(){
        for(int i = 0; i < entities.Length; i++){
            
            HealthController current = entities[i];
            
            if(current == null){
                continue;
            }
            if(current.gameObject.active && current.health <= 0){   
  
                entities[i] = null;
                current.gameObject.SendMessage("Die");
                if(current.tag == "Player"){
                    StartCoroutine(PrepareRestart(false));
                }
                else{
                    StartCoroutine(PrepareRestart(true));
                }
            }
       }
    }
    
    /// <summary>
    /// Player death reloads scene 0 after 5 seconds; any other death waits 11 seconds and unlocks
    /// the cursor first.
    /// </summary>
    IEnumerator PrepareRestart (bool won){
        if(won){
            yield return new WaitForSeconds (11);
            Screen.lockCursor = false;
        }
        else{
            yield return new WaitForSeconds (5);
        }
        Application.LoadLevel(0);
    }
}
