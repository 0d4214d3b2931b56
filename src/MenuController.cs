/*
 * Runs the threat-level start screen, the pause menu with its options page, and the death screen
 * through immediate-mode GUI, and keeps settings and end-of-game statistics in DataManager. Awake
 * loads the saved look, sound and quality settings, then either waits for a threat choice or
 * spawns at once. Update moves menuOn toward 1 while time is stopped and toward 0 otherwise, takes
 * a pressed key when a control is being rebound, and pauses the game whenever the cursor is
 * unlocked during play. OnGUI chooses a screen from gameStarted, gameOver and menuState. The Pause
 * coroutine stops time, animations and one-shot audio, then brings them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GUISkin skin;
    public ShooterGameCamera cam;
    public bool gameStarted;
    public bool gameOver;
    private List<Animation> animationComponents;
    private List<AudioSource> audioSourceComponents;
    private float hSliderValue = 5;
    /// <summary>
    /// Menu visibility from 0 (hidden) to 1 (fully shown). It also slides the pause buttons in from
    /// the right.
    /// </summary>
    private float menuOn;
    /// <summary>
    /// Real time of the previous Update. Time.deltaTime is 0 while paused, so the menu slide
    /// measures real time instead.
    /// </summary>
    private float lastTime;
    /// <summary>
    /// Seconds the new-weapon window stays up. It only counts down once an unlock has been flagged.
    /// </summary>
    private float windowTime = 3.5f;
    private bool showList;
    private int listEntry;
    private int highestThreat;
    private int endKills;
    private int endBuildings;
    private int endDestruction;
    /// <summary>
    /// 0 shows the pause buttons and 1 shows the options page.
    /// </summary>
    private int menuState;

    private int threatSelection;

    private bool shotgunUnlocked;
    private bool minigunUnlocked;
    private bool rocketUnlocked;

    /// <summary>
    /// Index into inputsText of the control waiting for a new key, or -1 when no control is
    /// waiting.
    /// </summary>
    private int recordNextKey = -1;
    
    /// <summary>
    /// Labels for the rebinding rows. Row i shows and writes DataManager.MoveStrings[i], except row
    /// 9, which uses MoveStrings[14].
    /// </summary>
    private string[] inputsText = new string[]
        {
            "Fire",
            "Forward",
            "Right",
            "Left",
            "Back",
            "Jump",
            "Run",
            "Shield",
            "Next Weapon",
            "Grenade"
        };

    private float timePlayed;

    private string[] inputsSave;

    private IEnumerator Start()
    {
        yield return 0;
    }

    private void Awake()
    {
        DataManager.ApplyInputs();
        float lookSensitivity = 300f;
        DataManager.get(DataManager.LookSensitivity, ref lookSensitivity);
        // One saved sensitivity drives both aiming axes, as the options slider does.
        cam.verticalAimingSpeed = lookSensitivity;
        cam.horizontalAimingSpeed = lookSensitivity;

        int invert = 0;
        DataManager.get(DataManager.LookInvert, out invert);
        print("yInvert::" + invert);
        // Invert is stored as 1 for inverted and 0 otherwise, matching the save in OnGUI.
        cam.yInvert = invert == 1;

        Screen.lockCursor = true;

        int graphicsSetting = 4;
        DataManager.get(DataManager.GraphicsQuality, out graphicsSetting);
        QualitySettings.currentLevel = (QualityLevel)graphicsSetting;

        float masterVolume = 1f;
        DataManager.get(DataManager.MasterSound, ref masterVolume);
        AudioListener.volume = masterVolume;
        
        DataManager.get(DataManager.HighestThreat, out highestThreat);
        // A saved threat above 0 opens the threat screen. Unlocking the cursor here makes the next
        // Update call Pause(true), which stops time while the player chooses. Otherwise the game
        // starts right away at highestThreat.
        if (highestThreat > 0)
        {
            threatSelection = highestThreat;
            Screen.lockCursor = false;
        }
        else
        {
            StartCoroutine(SpawnAtStart());
            gameStarted = true;
        }




    }

    private void Update()
    {
        // Skips any frame where no level time has passed yet.
        if (Time.timeSinceLevelLoad == 0)
            return;
        float unscaledTimePassed = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;
        timePlayed += Time.deltaTime;

        // The step is 5 per real second in either direction. For example, a 0.05 s frame moves
        // menuOn by 0.25, so a full slide takes 0.2 s.
        menuOn = Mathf.Clamp01(menuOn + (Time.timeScale == 0 ? 1 : -1) * unscaledTimePassed * 5f);

        // A rebind is accepted only once the menu is fully shown and a row is waiting.
        if (menuOn == 1 && Input.anyKeyDown && recordNextKey > -1)
        {
            // inputString holds only typed characters. Shift, alt, ctrl, space, mouse buttons and
            // arrows give none, so the chain below probes them by name, and the first one held
            // wins.
            string key = Input.inputString.Trim();
            if (key == string.Empty)
            {

                if (Input.GetKey("left shift"))
                    key = "left shift";
                else if (Input.GetKey("right shift"))
                    key = "right shift";
                else if (Input.GetKey("left alt"))
                    key = "left alt";
                else if (Input.GetKey("right alt"))
                    key = "right alt";
                else if (Input.GetKey("left ctrl"))
                    key = "left ctrl";
                else if (Input.GetKey("right ctrl"))
                    key = "right ctrl";
                else if (Input.GetKey("space"))
                    key = "space";
                else if (Input.GetKey("mouse 0"))
                    key = "mouse 0";
                else if (Input.GetKey("mouse 1"))
                    key = "mouse 1";
                else if (Input.GetKey("mouse 2"))
                    key = "mouse 2";
                else if (Input.GetKey("mouse 3"))
                    key = "mouse 3";
                else if (Input.GetKey("mouse 4"))
                    key = "mouse 4";
                else if (Input.GetKey("mouse 5"))
                    key = "mouse 5";
                else if (Input.GetKey("mouse 6"))
                    key = "mouse 6";
                else if (Input.GetKey(KeyCode.UpArrow))
                    key = "up";
                else if (Input.GetKey(KeyCode.DownArrow))
                    key = "down";
                else if (Input.GetKey(KeyCode.LeftArrow))
                    key = "left";
                else if (Input.GetKey(KeyCode.RightArrow))
                    key = "right";
            }

            // If no key was recognised, recordNextKey stays set and the next press is tried.
            if (key != string.Empty)
            {
                // Row 9 (Grenade) is stored at index 14, matching how OnGUI reads it.
                if (recordNextKey != 9)
                    DataManager.MoveStrings[recordNextKey] = key;
                else
                    DataManager.MoveStrings[14] = key;
                recordNextKey = -1;
                DataManager.SaveInputs();
            }
        }



        if (gameOver)
        {
            Screen.lockCursor = false;
        }

        // Any cursor unlock during play opens the pause menu, including the one made in Awake.
        // After game over this is skipped, so the death screen does not stop time.
        if (!Screen.lockCursor && Time.timeScale != 0 && !gameOver)
        {
            StartCoroutine(Pause(true));
        }

        // windowTime uses scaled time, so it does not count down while time is stopped.
        if (shotgunUnlocked || minigunUnlocked || rocketUnlocked)
            windowTime -= Time.deltaTime;
    }

    /// <summary>
    /// For kills, buildings and destruction, the saved record is replaced only when this run beats
    /// it, and this run's value is added to the running total. Current destruction, time played and
    /// a life count are also added to. If the run passed the saved highest threat, the highest tier
    /// newly crossed is flagged and the threat is saved.
    /// </summary>
    private void SaveStats()
    {

        //end game stats
        endKills = GameHud.killCount;
        int oldRecordKills = 0;
        DataManager.get(DataManager.RecordKills, out oldRecordKills);
        if (oldRecordKills < endKills)
            DataManager.save(DataManager.RecordKills, endKills);
        int totalKillsFromSave = 0;
        DataManager.get(DataManager.TotalKills, out totalKillsFromSave);
        DataManager.save(DataManager.TotalKills, totalKillsFromSave + endKills);


        endBuildings = GameHud.buildingCount;
        int oldRecordBuildings = 0;
        DataManager.get(DataManager.RecordBuildings, out oldRecordBuildings);
        if (oldRecordBuildings < endBuildings)
            DataManager.save(DataManager.RecordBuildings, endBuildings);
        int totalBuildings = 0;
        DataManager.get(DataManager.TotalBuildings, out totalBuildings);
        DataManager.save(DataManager.TotalBuildings, totalBuildings + endBuildings);

        endDestruction = GameHud.destructionValue;
        print(string.Concat("endGame stuff::", GameHud.destructionValue.ToString(), ",", endDestruction.ToString()));

        int oldRecordDestruction = 0;
        DataManager.get(DataManager.RecordDestruction, out oldRecordDestruction);
        if (oldRecordDestruction < endDestruction)
            DataManager.save(DataManager.RecordDestruction, endDestruction);
        int totalDestruction = 0;
        DataManager.get(DataManager.TotalDestruction, out totalDestruction);
        DataManager.save(DataManager.TotalDestruction, totalDestruction + endDestruction);




        int currentDestruction = 0;
        DataManager.get(DataManager.CurrentDestruction, out currentDestruction);
        DataManager.save(DataManager.CurrentDestruction, currentDestruction + endDestruction);

        float timePlayedSoFar = 0;
        DataManager.get(DataManager.TimePlayed, ref timePlayedSoFar);
        DataManager.save(DataManager.TimePlayed, timePlayedSoFar + timePlayed);




        print(string.Concat("endGame stuff2::", GameHud.destructionValue.ToString(), ",", endDestruction.ToString()));

        int totalLives;
        DataManager.get(DataManager.TotalLives, out totalLives);
        DataManager.save(DataManager.TotalLives, totalLives + 1);

        int lastThreatLevel;
        DataManager.get(DataManager.HighestThreat, out lastThreatLevel);
        if (lastThreatLevel < EnemySpawning.threatLevel)
        {
            // Only one weapon is flagged per run. For example, a saved 2 with a reached 5 flags
            // only the rocket, even though 3 was also crossed.
            if (EnemySpawning.threatLevel >= 5 && lastThreatLevel < 5)
            {
                rocketUnlocked = true;
            }
            else if (EnemySpawning.threatLevel >= 3 && lastThreatLevel < 3)
            {
                minigunUnlocked = true;
            }
            else if (EnemySpawning.threatLevel >= 1 && lastThreatLevel < 1)
            {
                shotgunUnlocked = true;
            }
            DataManager.save(DataManager.HighestThreat, EnemySpawning.threatLevel);
        }
        DataManager.KongReport();
    }

    /// <summary>
    /// Stats are saved only while DataManager.CurrentSave is 0 or above. gameOver is set either
    /// way, and the death screen shows endKills and the other end values, which only SaveStats
    /// fills.
    /// </summary>
    private void GameOver()
    {

        gameOver = true;
        WeaponStateController.unlocksChecked = false;

        if (DataManager.CurrentSave >= 0)
        {
            SaveStats();
        }
    }

    private void OnGUI()
    {
        // Nothing is drawn while the menu is fully hidden, unless the death screen is due.
        if (menuOn == 0 && !gameOver) return;


        GUI.skin = skin;

        if (!gameStarted)
        {

            GUI.Label(new Rect(50f, 50f, 700f, 500f), "Threat Level", "upgrade title");
            GUI.Label(new Rect(110f, 120f, 610f, 30f), "You can just hit \"Play\" to start or you can set your starting threat level.", "upgrade text");
            GUI.Label(new Rect(110f, 180f, 610f, 30f), "Higher threat level means tougher enemies, but more destruction.", "upgrade text");
            GUI.Label(new Rect(110f, 240f, 610f, 30f), "You must reach the highest threat level to win.", "upgrade text");
            GUI.Label(new Rect(110f, 300f, 610f, 30f), "You must destroy more to reach higher threat levels.", "upgrade text");

            // Offers every level from 0 to highestThreat. For highestThreat 2 the grid has 3
            // buttons 70 wide, 210 in total, starting at x = 400 - 105 = 295, so it is centred on
            // x = 400.
            string[] numOptions = new string[highestThreat + 1];
            for (int i = 0; i < highestThreat + 1; i++)
            {
                numOptions[i] = i.ToString();
            }

            float gridWidth = (highestThreat + 1) * 70;
            print("gridWidth::" + gridWidth);
            Rect position = new Rect(400 - (highestThreat + 1) * 35, 350, gridWidth, 75);
            threatSelection = GUI.SelectionGrid(position, threatSelection, numOptions, highestThreat + 1);
            if (GUI.Button(new Rect(300f, 450f, 150f, 75f), "PLAY", "Main Title Button"))
            {

                // gameStarted flips only 0.3 s after unpausing. The slide to menuOn 0 takes 0.2 s,
                // so the threat screen keeps drawing until hidden and the pause buttons never
                // appear in between.
                GameObject.FindWithTag("game area").SendMessage("SpawnPolice", threatSelection);

                StartCoroutine(Pause(false));
                StartCoroutine(StartGame(.3f));
            }

        }
        else if (!gameOver)
        {

            if (menuState == 0)
            {
                Rect buttonSpot = new Rect(0, 0, 150, 75);
                // At menuOn 1 the button is centred, and at menuOn 0.5 it sits half a screen to
                // the right.
                buttonSpot.x = (Screen.width - buttonSpot.width) / 2 + (1 - menuOn) * Screen.width;
                buttonSpot.y = (Screen.height - buttonSpot.height) / 2 + 50f;
                if (GUI.Button(buttonSpot, "PLAY", "Main Title Button"))
                {
                    StartCoroutine(Pause(false));
                }
                // The buttons stack upward. PLAY sits 50 below centre, SUICIDE 100 above PLAY, and
                // OPTIONS 100 above that.
                buttonSpot.y -= 100f;
                if (GUI.Button(buttonSpot, "SUICIDE", "Main Title Button"))
                {
                    StartCoroutine(Pause(false));
                    GameObject robot = GameObject.Find("bad robot");
                    robot.SendMessage("KillSelf");
                }
                buttonSpot.y -= 100f;
                if (GUI.Button(buttonSpot, "OPTIONS", "Main Title Button"))
                {

                    menuState = 1;
                }
            }
            else if (menuState == 1)
            {


                GUI.Label(new Rect(50f, 50f, 700f, 500f), "Options", "upgrade title");

                cam.yInvert = GUI.Toggle(new Rect(200f, 290f, 100f, 30f), cam.yInvert, string.Empty);
                GUI.Label(new Rect(235f, 298f, 200f, 30f), "Invert Y axis", "upgrade text");

                //change mouse sensitivity
                GUI.Label(new Rect(200f, 340f, 260f, 30f), "Mouse Sensitivity", "upgrade text");
                GUI.Label(new Rect(255f, 370f, 260f, 30f), Mathf.Round(cam.horizontalAimingSpeed).ToString(), "upgrade text");
                cam.horizontalAimingSpeed = GUI.HorizontalSlider(new Rect(125f, 400f, 300f, 30f), cam.horizontalAimingSpeed, 50f, 1000f);
                cam.verticalAimingSpeed = cam.horizontalAimingSpeed;

                //change volume
                GUI.Label(new Rect(255f, 210f, 260f, 30f), "Volume", "upgrade text");
                AudioListener.volume = GUI.HorizontalSlider(new Rect(125f, 240f, 300f, 30f), AudioListener.volume, 0f, 1f);

                QualityLevel current = QualitySettings.currentLevel;
                // Entry 0 repeats the current level, so choosing it leaves quality unchanged.
                GUIContent[] list = new GUIContent[7];
                list[0] = new GUIContent(QualityToString(current));
                list[1] = new GUIContent(QualityToString(QualityLevel.Fastest));
                list[2] = new GUIContent(QualityToString(QualityLevel.Fast));
                list[3] = new GUIContent(QualityToString(QualityLevel.Simple));
                list[4] = new GUIContent(QualityToString(QualityLevel.Good));
                list[5] = new GUIContent(QualityToString(QualityLevel.Beautiful));
                list[6] = new GUIContent(QualityToString(QualityLevel.Fantastic));
                GUI.Label(new Rect(110f, 140f, 260f, 30f), "Graphics Quality", "upgrade text");
                // The popup returns true on the mouse-up that closes it. The chosen entry's text
                // is turned back into a level, and unknown text becomes Good.
                if (Popup.List(new Rect(120f, 160f, 140f, 30f), ref showList, ref listEntry, new GUIContent(QualityToString(current)), list, "dropdown"))
                    QualitySettings.currentLevel = StringToQuality(list[listEntry].text);

                // Camera, volume and quality reset here, and DataManager.DefaultInputs handles the
                // key bindings. The four settings saves below then store the new values in the
                // same pass.
                if (GUI.Button(new Rect(200f, 450f, 150f, 75f), "Restore\nDefaults"))
                {
                    cam.verticalAimingSpeed = 300f;
                    cam.horizontalAimingSpeed = 300f;
                    AudioListener.volume = 1f;
                    QualitySettings.currentLevel = QualityLevel.Good;
                    DataManager.DefaultInputs();
                }

                if (GUI.Button(new Rect(400f, 450f, 150f, 75f), "BACK", "Main Title Button"))
                {
                    menuState = 0;
                }

                //controls settings
                if (recordNextKey == -1)
                    GUI.Label(new Rect(425f, 100f, 320, 30f), "Press the button for the control you want to change.", "upgrade text");
                else
                    GUI.Label(new Rect(425f, 100f, 320, 30f), "Press the key on your keyboard or mouse to set the control.", "upgrade text");
                
                for (int i = 0; i < inputsText.Length; i++)
                {
                    GUI.Label(new Rect(475f, 155f + i * 30, 120, 30f), inputsText[i], "upgrade text");
                    string s = DataManager.MoveStrings[i];
                    if (i == 9)
                        s = DataManager.MoveStrings[14];
                    // Only one row can wait at a time. Clicks on other rows are ignored until
                    // Update records a key.
                    if (GUI.Button(new Rect(610f, 145f + i * 30f, 100, 30f), s))
                    {
                        if (recordNextKey == -1)
                            recordNextKey = i;
                    }
                }


                // These saves run on every OnGUI call while the options page is shown, so changes
                // persist without a confirm step.
                DataManager.save(DataManager.LookInvert, cam.yInvert ? 1 : 0);
                DataManager.save(DataManager.LookSensitivity, cam.verticalAimingSpeed);
                DataManager.save(DataManager.MasterSound, AudioListener.volume);
                DataManager.save(DataManager.GraphicsQuality, (int)QualitySettings.currentLevel);


            }



        }
        else
        {


            GUI.Label(new Rect(100f, 70.0f, 600f, 20f), "You Died", "menu Title");
            GUI.Label(new Rect(100f, 160.0f, 600f, 20f), "Kills: " + endKills, "menu text");
            GUI.Label(new Rect(100f, 200.0f, 600f, 20f), "Buildings Destroyed: " + endBuildings, "menu text");
            GUI.Label(new Rect(100f, 240.0f, 600f, 20f), "Destruction: " + endDestruction, "menu text");
            GUI.Label(new Rect(100f, 280.0f, 600f, 20f), "Threat Reached: " + EnemySpawning.threatLevel, "menu text");
            GUI.Label(new Rect(100f, 340.0f, 600f, 20f), "Now upgrade yourself and return for even greater destruction. ", "menu text");
            if (GUI.Button(new Rect((Screen.width / 2) - 70, Screen.height - 130.0f, 140f, 70f), "Continue"))
            {
                Application.LoadLevel("Scene1");
            }

            // The new-weapon window shows only while windowTime remains and an unlock is flagged.
            // It names only the highest flagged weapon.
            if (windowTime > 0)
            {

                if (shotgunUnlocked || minigunUnlocked || rocketUnlocked)
                {
                    GUI.Window(0, new Rect(300, 200, 300, 100), NewWeaponWindow, "New Weapon", "upgrade title");
                }

            }
        }

    }

    private void NewWeaponWindow(int windowID)
    {


        if (rocketUnlocked)
            GUI.Label(new Rect(10f, 55f, 290f, 50f), "Rocket", "weapon unlock");
        else if (minigunUnlocked)
            GUI.Label(new Rect(10f, 55f, 290f, 50f), "Minigun", "weapon unlock");
        else if (shotgunUnlocked)
            GUI.Label(new Rect(10f, 55f, 290f, 50f), "Shotgun", "weapon unlock");

    }

    /// <summary>
    /// Turns a quality name from QualityToString back into its level. Any other text gives Good.
    /// </summary>
    private QualityLevel StringToQuality(string s)
    {
        if (s == "Fastest")
        {
            return QualityLevel.Fastest;
        }
        else if (s == "Fast")
        {
            return QualityLevel.Fast;
        }
        else if (s == "Simple")
        {
            return QualityLevel.Simple;
        }
        else if (s == "Good")
        {
            return QualityLevel.Good;
        }
        else if (s == "Beautiful")
        {
            return QualityLevel.Beautiful;
        }
        else if (s == "Fantastic")
        {
            return QualityLevel.Fantastic;
        }
        else
        {
            return QualityLevel.Good;
        }

    }

    /// <summary>
    /// Names each quality level for the dropdown. A level not matched falls back to "Good".
    /// </summary>
    private string QualityToString(QualityLevel s)
    {
        if (s == QualityLevel.Fastest)
        {
            return "Fastest";
        }
        else if (s == QualityLevel.Fast)
        {
            return "Fast";
        }
        else if (s == QualityLevel.Simple)
        {
            return "Simple";
        }
        else if (s == QualityLevel.Good)
        {
            return "Good";
        }
        else if (s == QualityLevel.Beautiful)
        {
            return "Beautiful";
        }
        else if (s == QualityLevel.Fantastic)
        {
            return "Fantastic";
        }
        return "Good";

    }

    /// <summary>
    /// Spawns at highestThreat after a 0.1 s wait. This path runs only when highestThreat is 0 or
    /// less.
    /// </summary>
    private IEnumerator SpawnAtStart()
    {

        yield return new WaitForSeconds(.1f);
        GameObject.FindWithTag("game area").SendMessage("SpawnPolice", highestThreat);

    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay runs only once Pause(false) has restored the
    /// time scale.
    /// </summary>
    private IEnumerator StartGame(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gameStarted = true;
    }

    /// <summary>
    /// Pausing stops time, unlocks the cursor, turns off every enabled Animation and pauses every
    /// playing AudioSource that does not loop. Looping sources keep playing but are still listed.
    /// Resuming resets the menu to its main buttons, waits one frame, then turns the listed
    /// animations back on and calls Play on the listed one-shot sources.
    /// </summary>
    private IEnumerator Pause(bool pause)
    {
        Time.timeScale = pause ? 0 : 1;
        Screen.lockCursor = !pause;

        if (pause)
        {
            // turn off all animations and audio sources
            UnityEngine.Object[] objects = FindObjectsOfType(typeof(Animation));
            animationComponents = new List<Animation>();
            foreach (UnityEngine.Object obj in objects)
            {
                Animation anim = (Animation)obj;
                if (anim != null && anim.enabled)
                {
                    animationComponents.Add(anim);
                    anim.enabled = false;
                }
            }

            objects = FindObjectsOfType(typeof(AudioSource));
            audioSourceComponents = new List<AudioSource>();
            foreach (UnityEngine.Object obj in objects)
            {
                AudioSource source = (AudioSource)obj;
                if (source != null && source.enabled && source.isPlaying)
                {
                    audioSourceComponents.Add(source);
                    if (!source.loop)
                        source.Pause();
                }
            }

        }
        else
        {

            // Resets the page so the next pause opens on the main buttons rather than options.
            menuState = 0;

            yield return 0;
            // A second PLAY during the slide-out finds the lists already resumed.
            if (animationComponents == null) yield break;
            // turn on all animations and audio sources
            foreach (Animation anim in animationComponents)
            {
                anim.enabled = true;
            }
            foreach (AudioSource source in audioSourceComponents)
            {
                if (!source.loop)
                    source.Play();
            }
            // Clearing the list marks the resume as done for the check above.
            animationComponents = null;
        }
    }
}
