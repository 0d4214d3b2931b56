/*
 * Plays a five-step intro story on one screen. menuState picks which captions and black masking
 * panels OnGUI draws, and each Next button advances the step. On three of the four Next presses it
 * also switches to another camera shot through enableCamera. The last step's Play button loads
 * Scene2. Start unlocks the cursor, shows camera 0 and calls DataManager.DefaultInputs before any
 * step is drawn.
 */
using UnityEngine;

public class StartingStory : MonoBehaviour {

	int menuState = 0;

	public Texture blackBack;

	public GUISkin guiSkin;

	// Use this for initialization
	void Start () {
		Screen.lockCursor = false;
		enableCamera(0);
		DataManager.DefaultInputs();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Cameras are used in shot order: index 0 for step 0, index 1 for steps 1 and 2, index 2 for
	/// step 3 and index 3 for step 4.
	/// </summary>
	public Camera[] cameras;
	/// <summary>
	/// Enables only the camera at index c and disables every other one; an index outside the array
	/// leaves all cameras disabled.
	/// </summary>
	public void enableCamera(int c){
		for(int i = 0; i < cameras.Length; i++){
			if(i == c){
				cameras[i].enabled = true;
			}else{
				cameras[i].enabled = false;
			}
		}
	}

	void OnGUI()
	{
		GUI.skin = guiSkin;

		if(menuState == 0)
		{
			// Black panels cover all but a window of the 800x600 area, leaving part of the camera
			// view visible beside the captions.
			GUI.DrawTexture(new Rect(0,0,200,600),blackBack);
			GUI.DrawTexture(new Rect(450,0,350,600),blackBack);
			GUI.DrawTexture(new Rect(0,0,800,170),blackBack);

			GUI.Label(new Rect(50, 30, 600, 20), "This is you.", "story text");
			GUI.Label(new Rect(140, 110, 600, 20), "A destructatron.", "story text");
			GUI.Label(new Rect(470, 310, 260, 20), "You were "+
			          "\nbuilt for"+
			          "\ndestruction.", 
			          "story text");

			if(GUI.Button(new Rect(660, 30, 100, 55), "Next"))
			{
				menuState = 1;
				enableCamera(1);
			}
		}

		else if(menuState == 1)
		{
			GUI.DrawTexture(new Rect(0,0,800,250),blackBack);

			GUI.Label(new Rect(50, 30, 600, 20), "These are the Rustins.", "story text");
			GUI.Label(new Rect(170, 110, 600, 20), "You must kill them.", "story text");
			GUI.Label(new Rect(230, 180, 600, 20), "You must destroy their cities.", "story text");

			if(GUI.Button(new Rect(660, 30, 100, 55), "Next"))
			{
				// No camera switch here, so step 2 stays on camera 1, hidden under a full black
				// panel.
				menuState = 2;
			}
		}
		else if(menuState == 2)
		{
			GUI.DrawTexture(new Rect(0,0,800,600),blackBack);

			GUI.Label(new Rect(20, 45, 600, 20), "Why are you killing them?", "story text");
			GUI.Label(new Rect(290, 150, 600, 20), "To stop an evil plot?", "story text");
			GUI.Label(new Rect(230, 250, 600, 20), "Because you love to destroy?", "story text");
			GUI.Label(new Rect(330, 350, 600, 20), "Because they aren't"+
			          "\nas pretty as you?", "story text");
			GUI.Label(new Rect(30, 490, 600, 20), "Your reason is your own.", "story text");
			

			if(GUI.Button(new Rect(660, 30, 100, 55), "Next"))
			{
				menuState = 3;
				enableCamera(2);
			}
		}
		else if(menuState == 3)
		{
			GUI.DrawTexture(new Rect(0,0,800,220),blackBack);
			GUI.DrawTexture(new Rect(0,0,200,600),blackBack);

			GUI.Label(new Rect(150, 50, 600, 20), "Your quest will be difficult.", "story text");
			GUI.Label(new Rect(80, 160, 600, 20), "You will be destroyed.", "story text");
			if(GUI.Button(new Rect(660, 30, 100, 55), "Next"))
			{
				menuState = 4;
				enableCamera(3);
			}
		}
		else if(menuState == 4)
		{
			GUI.DrawTexture(new Rect(0,0,400,600),blackBack);
			if(GUI.Button(new Rect(30, 20, 100, 55), "Play"))
			{
				// Leaves the intro directly for Scene2; no save slot is chosen in this scene.
				Application.LoadLevel("Scene2");
			}
			GUI.Label(new Rect(120, 110, 600, 20), "But you will"+
			          "\nalways return.", 
			          "story text");
			GUI.Label(new Rect(70, 250, 600, 20), "And you will be"+
			          "\nstronger than"+
			          "\nyou were.", 
			          "story text");
			GUI.Label(new Rect(20, 440, 600, 20), "Destruction only"+
			          "\nstrengthens you.", 
			          "story text");
		}
	}
}
