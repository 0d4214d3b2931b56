/*
 * Enemy kinds and goal kinds as two enumerations, each numbered zero to six.
 */
using UnityEngine;

public enum EnemyType
{
	Civilian = 0,
	Normal = 1,
	Dodger = 2,
	Jumper = 3,
	Melee = 4,
	Flyer = 5,
	Boss = 6,
}

public enum GoalType
{
	Hit = 0,
	Destruction = 1,
	Buildings = 2,
	Kills = 3,
	MeleeKills = 4,
	FlyerKills = 5,
	BossKills = 6,
}
