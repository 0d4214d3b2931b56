/*
 * Draws the main menu as a four-state machine kept in menuState: 0 is the title, 1 lists save
 * slots, 2 shows the selected save's stats and upgrade shop, and 3 confirms deletion. OnGUI draws
 * only the current state on each GUI event, and buttons either move between states or load a
 * scene. DataManager.CurrentSave carries the chosen slot between states and scenes; it is set
 * before entering 3, and set before entering 2 or already set when the scene loads. It is reset to
 * -1 on the way back to the slot list. Awake builds the fixed list of thirteen upgrades that the
 * shop grid indexes into.
 */
using UnityEngine;

public class StartMenuGui : MonoBehaviour {

	public GUISkin gSkin;
	public Texture backGround;

	private bool isLoading;
	private int menuState;
	private Upgrade[] upgrades;
	/// <summary>
	/// Index into upgrades of the grid cell selected on the shop screen; it starts at 0, the first
	/// upgrade.
	/// </summary>
	private int upgradeGridInt;

	void Awake()
	{
		QualitySettings.currentLevel = QualityLevel.Fantastic;
		// The order here sets the order of cells in the shop grid and the index that
		// upgradeGridInt refers to.
		upgrades = new Upgrade[]{
			new Upgrade(UpgradeType.SPEED),
			new Upgrade(UpgradeType.FORTITUDE),
			new Upgrade(UpgradeType.DAMAGE),
			new Upgrade(UpgradeType.HIT),
			new Upgrade(UpgradeType.RATE),
			new Upgrade(UpgradeType.RANGE),
			new Upgrade(UpgradeType.RELOAD),
			new Upgrade(UpgradeType.FOOD),
			new Upgrade(UpgradeType.ROCKET),
			new Upgrade(UpgradeType.ROCKET_COOLDOWN),
			new Upgrade(UpgradeType.ROCKET_HIT),
			new Upgrade(UpgradeType.ROCKET_EXPLOSION),
			new Upgrade(UpgradeType.ROCKET_GRENADE)
		};


		// A save already selected when the scene loads opens straight on the shop screen, skipping
		// the title and slot list.
		if(DataManager.CurrentSave >= 0)
		{
			menuState = 2;
		}
	}
	
	void OnGUI()
	{
		GUI.skin = gSkin;
		// The background is stretched over a fixed 800x600 area whatever the screen size, while
		// most controls below are placed relative to Screen.width and Screen.height.
		GUI.DrawTexture(new Rect(0,0,800,600),backGround);

		if(menuState == 0)
		{
			GUI.Label(new Rect(Screen.width/2-200, 50, 400, 100), "Destructatron", "Main Title");
	
			if(GUI.Button(new Rect(Screen.width/2-70,Screen.height-300,140,70), "Play", "Main Title Button"))
			{
				menuState = 1;
			}
		}
		else if(menuState == 1)
		{
			GUI.Label(new Rect(Screen.width/2-300, 70, 600, 100), "Select a save", "menu title");
			
			if(GUI.Button(new Rect(Screen.width/2-70,Screen.height-80,140,70), "Back", "Main Title Button"))
			{
				menuState = 0;
			}

			// One row per slot, each 80 pixels lower than the last, with a load-or-create button
			// and a delete button.
			for(int i = 0; i < DataManager.TotalSaves; i++)
			{
				// Empty slots keep this label; slots with data replace it with a stats summary.
				string saveText = "New Save "+i;
				if(DataManager.hasSave(i)){
					int destructPoints = 0;
					float timeToPlay = 0f;
					DataManager.get(i,DataManager.TotalDestruction, ref destructPoints);
					DataManager.get(i,DataManager.TimePlayed,ref timeToPlay);
					// Time played is rounded to whole seconds and split into h:mm:ss; for example,
					// 3725 seconds gives minutes 62 and hours 1, then minutes%60 is 2 and
					// seconds%60 is 5, shown as 1:02:05. Hours are not wrapped, so long totals
					// only widen that field.
					int seconds = Mathf.RoundToInt(timeToPlay);
					int minutes = seconds / 60;
					int hours = minutes/60;

					string timeString = hours.ToString();
					timeString += ":";
					if(minutes%60 < 10)	{
						timeString += "0";
					}
					timeString += (minutes%60).ToString();
					timeString += ":";
					if(seconds%60 < 10)	{
						timeString += "0";
					}
					timeString += (seconds%60).ToString();



					saveText = "Total Destruction: "+destructPoints.ToString()+"\nTime Played: "+timeString;
				}

				if(GUI.Button(new Rect(Screen.width/2-210,Screen.height-360+i*80,280,70), saveText))
				{
					// An empty slot is created and play starts at once in Scene3; an existing slot
					// opens the shop screen instead.
					if(!DataManager.hasSave(i))
					{
						DataManager.makeSave(i);
						DataManager.CurrentSave = i;
						Application.LoadLevel("Scene3");
					}
					else
					{
						DataManager.CurrentSave = i;
						menuState = 2;
					}
				}
				// The delete button only stores the slot as CurrentSave; erasing waits for
				// confirmation in state 3.
				if(GUI.Button(new Rect(Screen.width/2+80,Screen.height-360+i*80,75,70), "X"))
				{
					DataManager.CurrentSave = i;
					menuState = 3;
				}
			}

		}
		else if(menuState == 2)
		{
			// Stats here are read with the get overloads that take no slot index and fill an out
			// value, unlike the per-slot ref overloads used in the slot list.
			int destructPoints = 0;
			DataManager.get(DataManager.CurrentDestruction, out destructPoints);

			int totalDestruction = 0;
			DataManager.get(DataManager.TotalDestruction, out totalDestruction);

			int bestDestruction = 0;
			DataManager.get(DataManager.RecordDestruction, out bestDestruction);

			int totalKills = 0;
			DataManager.get(DataManager.TotalKills, out totalKills);

			int bestKills = 0;
			DataManager.get(DataManager.RecordKills, out bestKills);

			int leveledBuildings = 0;
			DataManager.get(DataManager.TotalBuildings, out leveledBuildings);

			int bestBuildings = 0;
			DataManager.get(DataManager.RecordBuildings, out bestBuildings);

			int livesUsed = 0;
			DataManager.get(DataManager.TotalLives, out livesUsed);

			int upgradesBought = 0;
			DataManager.get(DataManager.TotalUpgrades, out upgradesBought);

			int highestThreat = 0;
			DataManager.get(DataManager.HighestThreat, out highestThreat);

			// An empty label used as a backing panel behind the stats column.
			GUI.Label(new Rect(490, 10, 300, 285), 
			          "","upgrade title");

			GUI.Label(new Rect(Screen.width/2+100, 20, 290, 20), 
			          "Destruction Points: "+destructPoints, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 40, 290, 20), 
			          "Total Destruction: "+totalDestruction, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 60, 290, 20), 
			          "Best Destruction: "+bestDestruction, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 80, 290, 20), 
			          "Total Kills: "+totalKills, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 100, 290, 20), 
			          "Best Kills: "+bestKills, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 120, 290, 20), 
			          "Leveled Buildings: "+leveledBuildings, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 140, 290, 20), 
			          "Best Leveled Buildings: "+bestBuildings, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 160, 290, 20), 
			          "Lives Used: "+livesUsed, "upgrade text");

			GUI.Label(new Rect(Screen.width/2+100, 180, 290, 20), 
			          "Purchased Upgrades: "+upgradesBought, "upgrade text");
			
			GUI.Label(new Rect(Screen.width/2+100, 200, 290, 20), 
			          "Highest Threat: "+highestThreat, "upgrade text");


			// Grid labels follow the upgrades array order, so cell i selects upgrades[i].
			string[] upgradeNames = new string[upgrades.Length]; 
			for(int i = 0; i < upgrades.Length; i++)
				upgradeNames[i] = upgrades[i].upgradeName;

			// Four columns, so thirteen upgrades fill four rows, the last holding one cell.
			upgradeGridInt = GUI.SelectionGrid(new Rect(25,300,750,200),upgradeGridInt,upgradeNames,4);

			Upgrade curUpgrade = upgrades[upgradeGridInt];

			GUI.Label(new Rect(10, 10, 470, 285), 
			          curUpgrade.upgradeName, "upgrade title");

			GUI.Label(new Rect(30, 50, 450, 80), 
			          curUpgrade.upgradeDescription, "upgrade text");

			// curLevel is a 0-based index into upgradeList, upgradeCost and the matching energy or
			// grenade lists; nextLevel doubles as the 1-based level shown, so curLevel 0 reads "1
			// of N".
			int curLevel = curUpgrade.GetUpgradeCount();


			int nextLevel = curLevel+1;


			// Three rocket upgrades stay locked until the save's highest threat reaches 1, 3 or 5;
			// a locked upgrade shows only this notice, with no values, cost or buy button.
			if(curUpgrade.upgradeType == UpgradeType.ROCKET_COOLDOWN && highestThreat < 1)
			{
				GUI.Label(new Rect(30, 170, 460, 30), 
				          "Reach threat level 1 to unlock", "upgrade text");
			}
			else if(curUpgrade.upgradeType == UpgradeType.ROCKET_HIT && highestThreat < 3)
			{
				GUI.Label(new Rect(30, 170, 460, 30), 
				          "Reach threat level 3 to unlock", "upgrade text");
			}
			else if(curUpgrade.upgradeType == UpgradeType.ROCKET_EXPLOSION && highestThreat < 5)
			{
				GUI.Label(new Rect(30, 170, 460, 30), 
				          "Reach threat level 5 to unlock", "upgrade text");
			}
			else
			{
				GUI.Label(new Rect(30, 150, 460, 30), 
				          "Upgrade Level: "+nextLevel.ToString()+" of "+curUpgrade.upgradeList.Length.ToString(), 
				          "upgrade text");
			
				//Shows next buff if there is a next buff.
				if(curLevel+1 < curUpgrade.upgradeList.Length){
					// A next level exists here; with a five-entry list this holds for curLevel 0
					// to 3, while at curLevel 4 the later branch shows only current values.
					if(curUpgrade.upgradeType == UpgradeType.ROCKET ||
					   curUpgrade.upgradeType == UpgradeType.ROCKET_HIT ||
					   curUpgrade.upgradeType == UpgradeType.ROCKET_COOLDOWN ||
					   curUpgrade.upgradeType == UpgradeType.ROCKET_EXPLOSION)
					{
						GUI.Label(new Rect(30, 170, 460, 30), 
						          "Damage: "+curUpgrade.upgradeList[curLevel].ToString()+
						          " -> "+curUpgrade.upgradeList[curLevel+1].ToString(), 
						          "upgrade text");
						
						
						// Energy per shot lives in a separate upgrade whose list is indexed by the
						// same level as the rocket upgrade; the chain below picks the list that
						// matches the selected rocket upgrade.
						Upgrade cost = new Upgrade(UpgradeType.ROCKET_ENERGY);
						
						if(curUpgrade.upgradeType == UpgradeType.ROCKET)
						{
							cost = new Upgrade(UpgradeType.ROCKET_ENERGY);
						}
						else if(curUpgrade.upgradeType == UpgradeType.ROCKET_HIT)
						{
							cost = new Upgrade(UpgradeType.HIT_ENERGY);
						}
						else if(curUpgrade.upgradeType == UpgradeType.ROCKET_COOLDOWN)
						{
							cost = new Upgrade(UpgradeType.COOLDOWN_ENERGY);
						}
						else if(curUpgrade.upgradeType == UpgradeType.ROCKET_EXPLOSION)
						{
							cost = new Upgrade(UpgradeType.EXPLOSION_ENERGY);
						}
						
						GUI.Label(new Rect(30, 190, 460, 30), 
						          "Energy Per Shot: "+cost.upgradeList[curLevel].ToString()+
						          " -> "+cost.upgradeList[curLevel+1].ToString(), 
						          "upgrade text");
						
					}
					else if(curUpgrade.upgradeType == UpgradeType.ROCKET_GRENADE)
					{
						// Grenade count shows only the current level's value, not a
						// before-and-after pair.
						Upgrade grenadeAmount = new Upgrade(UpgradeType.GRENADE_AMOUNT);
						
						GUI.Label(new Rect(30, 170, 460, 30), 
						          "Damage: "+curUpgrade.upgradeList[curLevel].ToString()+
						          " -> "+curUpgrade.upgradeList[curLevel+1].ToString(), 
						          "upgrade text");
						
						
						GUI.Label(new Rect(30, 190, 460, 30), 
						          "Grenade Amount: "+grenadeAmount.upgradeList[curLevel].ToString()
						          , 
						          "upgrade text");
						
					}
					else
					{
						// A -1 entry marks a level with no value and is shown as NA.
						if(curUpgrade.upgradeList[curLevel] != -1)
						{
							GUI.Label(new Rect(30, 170, 460, 30), 
							          curUpgrade.upgradeList[curLevel].ToString()+
							          " -> "+curUpgrade.upgradeList[curLevel+1].ToString(), 
							          "upgrade text");
						}
						else
						{
							GUI.Label(new Rect(30, 170, 460, 30), 
							          "NA -> "+curUpgrade.upgradeList[curLevel+1].ToString(), 
							          "upgrade text");
						}
					}
					
					// upgradeCost[curLevel] is the price of going from curLevel to the next level,
					// set against the save's current Destruction Points.
					GUI.Label(new Rect(30, 210, 590, 30), 
					          "Cost: "+curUpgrade.upgradeCost[curLevel].ToString()+
					          "   Available: "+destructPoints, 
					          "upgrade text");
					
					// The Upgrade button is drawn only when affordable, so there is no way to buy
					// an unaffordable upgrade from here.
					if(curUpgrade.upgradeCost[curLevel] <= destructPoints)
					{
						if(GUI.Button(new Rect(30,240,250,40), "Upgrade"))
						{
							curUpgrade.DoUpgrade();
						}
					}
				}
				//otherwise show the curbuff.
				else
				{
					// At the last level only current values are shown, and no cost or buy button
					// is drawn.
					if(curUpgrade.upgradeType == UpgradeType.ROCKET ||
					   curUpgrade.upgradeType == UpgradeType.ROCKET_HIT||
					   curUpgrade.upgradeType == UpgradeType.ROCKET_COOLDOWN ||
					   curUpgrade.upgradeType == UpgradeType.ROCKET_EXPLOSION)
					{
						GUI.Label(new Rect(30, 170, 460, 30), 
						          "Damage: "+curUpgrade.upgradeList[curLevel].ToString(), 
						          "upgrade text");
						
						// Same energy-list choice as above, indexed at the final level.
						Upgrade cost = new Upgrade(UpgradeType.ROCKET_ENERGY);
					
						if(curUpgrade.upgradeType == UpgradeType.ROCKET)
						{
							cost = new Upgrade(UpgradeType.ROCKET_ENERGY);
						}
						else if(curUpgrade.upgradeType == UpgradeType.ROCKET_HIT)
						{
							cost = new Upgrade(UpgradeType.HIT_ENERGY);
						}
						else if(curUpgrade.upgradeType == UpgradeType.ROCKET_COOLDOWN)
						{
							cost = new Upgrade(UpgradeType.COOLDOWN_ENERGY);
						}
						else if(curUpgrade.upgradeType == UpgradeType.ROCKET_EXPLOSION)
						{
							cost = new Upgrade(UpgradeType.EXPLOSION_ENERGY);
						}
						
						GUI.Label(new Rect(30, 190, 460, 30), 
						          "Energy Per Shot: "+cost.upgradeList[curLevel].ToString(), 
						          "upgrade text");
					}
					else if(curUpgrade.upgradeType == UpgradeType.ROCKET_GRENADE)
					{
						Upgrade grenadeAmount = new Upgrade(UpgradeType.GRENADE_AMOUNT);
						
						GUI.Label(new Rect(30, 170, 460, 30), 
						          "Damage: "+curUpgrade.upgradeList[curLevel].ToString()
						          , 
						          "upgrade text");
						
						
						GUI.Label(new Rect(30, 190, 460, 30), 
						          "Grenade Amount: "+grenadeAmount.upgradeList[curLevel].ToString()
						          , 
						          "upgrade text");
						
					}
					else
					{
						GUI.Label(new Rect(30, 170, 460, 30), 
						          curUpgrade.upgradeList[curLevel].ToString(), 
						          "upgrade text");
					}
				}
			}

			// Starts a fight in Scene2 with CurrentSave left set.
			if(GUI.Button(new Rect(Screen.width/2+70,Screen.height-80,140,70), "Fight!", "Main Title Button"))
			{
				Application.LoadLevel("Scene2");
			}
			
			if(GUI.Button(new Rect(Screen.width/2-130,Screen.height-80,140,70), "Back", "Main Title Button"))
			{
				// Clearing CurrentSave keeps Awake from reopening the shop screen the next time
				// the scene loads.
				menuState = 1;
				DataManager.CurrentSave = -1;
			}
		}
		else if(menuState == 3)
		{
			GUI.Label(new Rect(Screen.width/2-300, 70, 600, 100), "Are you sure you want to delete this game?", "menu title");
			
			// Yes erases the slot chosen with the X button; both answers then return to the slot
			// list with no save selected.
			if(GUI.Button(new Rect(Screen.width/2-180,Screen.height-230,140,70), "Yes", "Main Title Button"))
			{
				print("DataManager.CurrentSave::"+DataManager.CurrentSave);
				DataManager.eraseSave(DataManager.CurrentSave);
				menuState = 1;
				DataManager.CurrentSave = -1;
			}
			
			if(GUI.Button(new Rect(Screen.width/2+30,Screen.height-230,140,70), "No", "Main Title Button"))
			{
				menuState = 1;
				DataManager.CurrentSave = -1;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
