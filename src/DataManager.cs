using UnityEngine;

/// <summary>
/// Save slots kept through PlayerPrefs: each key of a slot is stored as "save{slot}_{key}".
/// get reads and save writes the current slot only; with no current save (-1) they do nothing.
/// </summary>
public static class DataManager {
	public static int CurrentSave = -1;
	public static int TotalSaves = 3;

	public const string TotalDestruction = "TotalDestruction";
	public const string RecordDestruction = "RecordDestruction";
	public const string TotalKills = "TotalKills";
	public const string RecordKills = "RecordKills";
	public const string TotalBuildings = "TotalBuildings";
	public const string RecordBuildings = "RecordBuildings";
	public const string CurrentDestruction = "CurrentDestruction";
	public const string TimePlayed = "TimePlayed";
	public const string TotalLives = "TotalLives";
	public const string TotalUpgrades = "TotalUpgrades";
	public const string HighestThreat = "HighestThreat";
	public const string WonGame = "WonGame";
	public const string LookSensitivity = "LookSensitivity";
	public const string LookInvert = "LookInvert";
	public const string GraphicsQuality = "GraphicsQuality";
	public const string MasterSound = "MasterSound";

	/// <summary>
	/// Every key of a slot. 5 to 17 are the levels of the thirteen shop upgrades in UpgradeType order;
	/// 0-4, 18 and 22-24, 26 are the ten int stats that kongregate submits.
	/// </summary>
	public static string[] SaveStrings = {
		TotalDestruction, RecordDestruction, TotalKills, RecordKills, TotalBuildings,
		"SPEED", "FORTITUDE", "DAMAGE", "HIT", "RATE", "RANGE", "RELOAD", "FOOD",
		"ROCKET", "ROCKET_COOLDOWN", "ROCKET_HIT", "ROCKET_EXPLOSION", "ROCKET_GRENADE",
		RecordBuildings, CurrentDestruction, TimePlayed, LookSensitivity,
		TotalLives, TotalUpgrades, HighestThreat, LookInvert, WonGame, GraphicsQuality, MasterSound
	};

	// 0 Fire, 1 Forward, 2 Right, 3 Left, 4 Back, 5 Jump, 6 Run, 7 Shield, 8 Next Weapon, 9-13 Weapon 1-5, 14 Grenade
	static string[] DefaultMoves = {
		"mouse 0", "w", "d", "a", "s", "space", "left shift", "e", "q", "1", "2", "3", "4", "5", "g"
	};
	public static string[] MoveStrings = (string[])DefaultMoves.Clone();

	public static string MoveFire { get { return MoveStrings[0]; } }
	public static string MoveForward { get { return MoveStrings[1]; } }
	public static string MoveRight { get { return MoveStrings[2]; } }
	public static string MoveLeft { get { return MoveStrings[3]; } }
	public static string MoveBack { get { return MoveStrings[4]; } }
	public static string MoveJump { get { return MoveStrings[5]; } }
	public static string MoveRun { get { return MoveStrings[6]; } }
	public static string MoveEnergyShield { get { return MoveStrings[7]; } }
	public static string MoveNextWeapon { get { return MoveStrings[8]; } }
	public static string MoveWeapon1 { get { return MoveStrings[9]; } }
	public static string MoveWeapon2 { get { return MoveStrings[10]; } }
	public static string MoveWeapon3 { get { return MoveStrings[11]; } }
	public static string MoveWeapon4 { get { return MoveStrings[12]; } }
	public static string MoveWeapon5 { get { return MoveStrings[13]; } }
	public static string MoveGrenade { get { return MoveStrings[14]; } }

	static string Key(int slot, string key) {
		return "save" + slot + "_" + key;
	}

	public static void get(string key, out int value) {
		value = 0;
		get(CurrentSave, key, ref value);
	}
	public static void get(string key, ref float value) {
		get(CurrentSave, key, ref value);
	}
	public static void get(int slot, string key, ref int value) {
		if(slot >= 0 && PlayerPrefs.HasKey(Key(slot, key)))
			value = PlayerPrefs.GetInt(Key(slot, key));
	}
	public static void get(int slot, string key, ref float value) {
		if(slot >= 0 && PlayerPrefs.HasKey(Key(slot, key)))
			value = PlayerPrefs.GetFloat(Key(slot, key));
	}
	public static void save(string key, int value) {
		if(CurrentSave < 0) return;
		PlayerPrefs.SetInt(Key(CurrentSave, key), value);
	}
	public static void save(string key, float value) {
		if(CurrentSave < 0) return;
		PlayerPrefs.SetFloat(Key(CurrentSave, key), value);
	}

	public static bool hasSave(int i) {
		return PlayerPrefs.HasKey(Key(i, "used"));
	}
	/// <summary>
	/// Marks the slot and gives it the settings Restore Defaults sets.
	/// </summary>
	public static void makeSave(int i) {
		PlayerPrefs.SetInt(Key(i, "used"), 1);
		PlayerPrefs.SetFloat(Key(i, LookSensitivity), 300f);
		PlayerPrefs.SetFloat(Key(i, MasterSound), 1f);
		PlayerPrefs.SetInt(Key(i, GraphicsQuality), (int)QualityLevel.Good);
		PlayerPrefs.Save();
	}
	public static void eraseSave(int i) {
		PlayerPrefs.DeleteKey(Key(i, "used"));
		foreach(string key in SaveStrings)
			PlayerPrefs.DeleteKey(Key(i, key));
		for(int x = 0; x < MoveStrings.Length; x++)
			PlayerPrefs.DeleteKey(Key(i, "Move" + x));
		PlayerPrefs.Save();
	}

	public static void DefaultInputs() {
		DefaultMoves.CopyTo(MoveStrings, 0);
		SaveInputs();
	}
	public static void SaveInputs() {
		if(CurrentSave < 0) return;
		for(int x = 0; x < MoveStrings.Length; x++)
			PlayerPrefs.SetString(Key(CurrentSave, "Move" + x), MoveStrings[x]);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Loads the current slot's keys; the defaults where none are saved.
	/// </summary>
	public static void ApplyInputs() {
		for(int x = 0; x < MoveStrings.Length; x++) {
			string key = Key(CurrentSave, "Move" + x);
			MoveStrings[x] = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : DefaultMoves[x];
		}
	}

	/// <summary>
	/// Has the Kongregate object (tagged "kong") submit the save's stats, where it exists.
	/// </summary>
	public static void KongReport() {
		GameObject kong = GameObject.FindWithTag("kong");
		if(kong != null)
			kong.SendMessage("submit");
	}
}
