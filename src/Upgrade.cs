using UnityEngine;

/// <summary>
/// The thirteen shop upgrades in the shop's order, then the companion lists read at a shop upgrade's
/// level, then the game scripts' names for them (aliases share the value, so one level serves both).
/// </summary>
public enum UpgradeType {
	SPEED, FORTITUDE, DAMAGE, HIT, RATE, RANGE, RELOAD, FOOD,
	ROCKET, ROCKET_COOLDOWN, ROCKET_HIT, ROCKET_EXPLOSION, ROCKET_GRENADE,
	ROCKET_ENERGY, COOLDOWN_ENERGY, HIT_ENERGY, EXPLOSION_ENERGY, GRENADE_AMOUNT,

	HERO_HEALTH = FORTITUDE, Punch = DAMAGE, HERO_NO_SHIELD = HIT, HERO_REGENERATION = RATE,
	HERO_ENERGY = RELOAD, Energy = FOOD,
	Rifle = ROCKET, RifleCost = ROCKET_ENERGY, Shotgun = ROCKET_COOLDOWN, ShotgunCost = COOLDOWN_ENERGY,
	Minigun = ROCKET_HIT, MinigunCost = HIT_ENERGY, RocketCost = EXPLOSION_ENERGY,
	HERO_GRENADE_DAMAGE = ROCKET_GRENADE, HERO_GRENADE_AMOUNT = GRENADE_AMOUNT
}

/// <summary>
/// One upgrade's value at each of its five levels and the destruction points each next level costs.
/// The level bought is kept in the current save under its shop upgrade's key.
/// </summary>
public class Upgrade {
	public UpgradeType upgradeType;
	public string upgradeName;
	public string upgradeDescription;
	public float[] upgradeList;
	public int[] upgradeCost = {500, 1500, 4000, 10000};
	private UpgradeType levelType;	// the shop upgrade whose level this reads

	public Upgrade(UpgradeType type) {
		upgradeType = type;
		levelType = type;
		switch(type) {
		case UpgradeType.SPEED:
			Set("Speed", "How fast you move, in units per second.", 40, 50, 60, 70, 80); break;
		case UpgradeType.FORTITUDE:
			Set("Fortitude", "Maximum health.", 100, 150, 200, 275, 350); break;
		case UpgradeType.DAMAGE:
			Set("Slap", "Damage of your slap.", 10, 15, 20, 30, 40); break;
		case UpgradeType.HIT:
			Set("Energy Shield", "Energy the shield spends per point of damage it stops; lower is better.", -1, 10, 7, 5, 3); break;
		case UpgradeType.RATE:
			Set("Regeneration", "Energy regained per second.", 2, 3, 4, 6, 8); break;
		case UpgradeType.RANGE:
			Set("Range", "How far you can aim.", 500, 650, 800, 1000, 1200); break;
		case UpgradeType.RELOAD:
			Set("Energy", "Maximum energy.", 100, 150, 200, 250, 300); break;
		case UpgradeType.FOOD:
			Set("Feeding", "Energy gained for each kill.", 5, 10, 15, 20, 30); break;
		case UpgradeType.ROCKET:
			Set("Rifle", "Damage of each rifle shot.", 10, 15, 20, 30, 40); break;
		case UpgradeType.ROCKET_COOLDOWN:
			Set("Shotgun", "Damage of each shotgun pellet.", 10, 13, 16, 20, 25); break;
		case UpgradeType.ROCKET_HIT:
			Set("Minigun", "Damage of each minigun bullet.", 10, 12, 15, 18, 22); break;
		case UpgradeType.ROCKET_EXPLOSION:
			Set("Rocket", "Damage of the rocket's explosion.", 40, 60, 80, 110, 150); break;
		case UpgradeType.ROCKET_GRENADE:
			Set("Grenade", "Damage of a grenade's explosion, and grenades per life.", 20, 30, 40, 55, 70); break;
		case UpgradeType.ROCKET_ENERGY:
			levelType = UpgradeType.ROCKET; Set("Rifle Energy", "", 10, 9, 8, 7, 6); break;
		case UpgradeType.COOLDOWN_ENERGY:
			levelType = UpgradeType.ROCKET_COOLDOWN; Set("Shotgun Energy", "", 10, 9, 8, 7, 6); break;
		case UpgradeType.HIT_ENERGY:
			levelType = UpgradeType.ROCKET_HIT; Set("Minigun Energy", "", 10, 8, 6, 5, 4); break;
		case UpgradeType.EXPLOSION_ENERGY:
			levelType = UpgradeType.ROCKET_EXPLOSION; Set("Rocket Energy", "", 10, 9, 8, 7, 6); break;
		case UpgradeType.GRENADE_AMOUNT:
			levelType = UpgradeType.ROCKET_GRENADE; Set("Grenade Amount", "", 3, 4, 5, 6, 8); break;
		}
	}

	void Set(string name, string description, params float[] values) {
		upgradeName = name;
		upgradeDescription = description;
		upgradeList = values;
	}

	string LevelKey {
		get { return DataManager.SaveStrings[5 + (int)levelType]; }
	}

	/// <summary>
	/// Levels bought in the current save (0 with none).
	/// </summary>
	public int GetUpgradeCount() {
		int level;
		DataManager.get(LevelKey, out level);
		return level;
	}

	public float GetCurrentValue() {
		return upgradeList[GetUpgradeCount()];
	}

	/// <summary>
	/// Pays this level's cost from CurrentDestruction, raises the level and counts it in TotalUpgrades.
	/// </summary>
	public void DoUpgrade() {
		int level = GetUpgradeCount();
		int points, total;
		DataManager.get(DataManager.CurrentDestruction, out points);
		DataManager.save(DataManager.CurrentDestruction, points - upgradeCost[level]);
		DataManager.save(LevelKey, level + 1);
		DataManager.get(DataManager.TotalUpgrades, out total);
		DataManager.save(DataManager.TotalUpgrades, total + 1);
	}
}
