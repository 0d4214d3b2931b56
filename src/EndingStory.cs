/*
 * Shows a three-page end screen with immediate-mode GUI. menuState moves from 0 to 1 to 2 through
 * the Next buttons, each page draws a black backdrop and labels in the skin's story text style,
 * and the last page's Play button loads Scene1.
 */
using UnityEngine;

public class EndingStory : MonoBehaviour {

    int menuState;

    public Texture blackBack;
    public GUISkin guiSkin;

    // Use this for initialization
    void Start () {
        // Unlocks the cursor so the buttons can be clicked.
        Screen.lockCursor = false;
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnGUI () {
        // Set on every call, since OnGUI redraws everything for each GUI event.
        GUI.skin = guiSkin;

        if(menuState == 0){
            // The first page backs only the top 170 pixels; later pages cover 800 by 600.
            GUI.DrawTexture(new Rect(0, 0, 800, 170), blackBack);
            
            GUI.Label(new Rect(50, 30, 600, 20), "You win.", "story text");
            GUI.Label(new Rect(140, 110, 600, 20), "The Rustins are annihilated.", "story text");
            if(GUI.Button(new Rect(660, 30, 100, 55), "Next")){
                menuState = 1;
            }
        }
        else if(menuState == 1){
            GUI.DrawTexture(new Rect(0, 0, 800, 600), blackBack);
            
            GUI.Label(new Rect(50, 110, 600, 20), "Your duty as a Destructatron is complete.", "story text");
            GUI.Label(new Rect(250, 290, 600, 20), "You begin to wander,\nseeking out new civilizations.", "story text");
            GUI.Label(new Rect(30, 470, 600, 20), "So you can destroy them.", "story text");
            if(GUI.Button(new Rect(660, 30, 100, 55), "Next")){
                menuState = 2;
            }
        }
        else if(menuState == 2){
            GUI.DrawTexture(new Rect(0, 0, 800, 600), blackBack);
            
            GUI.Label(new Rect(50, 30, 600, 20), "Thank you for playing \"Destructatron\".", "story text");
            
            GUI.Label(new Rect(50, 130, 600, 20), "You can continue playing if you wish.", "story text");
            GUI.Label(new Rect(50, 230, 600, 20), "The final threat level will now spawn\n2 bosses everytime one is killed.", "story text");
            GUI.Label(new Rect(50, 330, 600, 20), "See how high you can get your score.", "story text");
            
            if(GUI.Button(new Rect(360, 430, 100, 55), "Play")){
                Application.LoadLevel("Scene1");
            }
        }
    }
}
