
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class WorldJobs : Play
{
    readonly ITestOutputHelper o;
    public WorldJobs(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        NewGame();
        o.WriteLine(Scene + " threat " + EnemySpawning.threatLevel + " bc " + BuildingSpawning.BuildingCount);
        foreach (BuildingExploder b in Object.FindObjectsOfType(typeof(BuildingExploder)))
            if (b.transform.position.magnitude < 200) o.WriteLine(b.name + " " + b.transform.position);
        foreach (CivilianAIBase c in Object.FindObjectsOfType(typeof(CivilianAIBase)))
            o.WriteLine(c.name + " " + c.transform.position + " " + c.enemyType);
        o.WriteLine("aim " + GameObject.FindWithTag("AimTarget").transform.position);
        Do("hold 30 mouse 0");
        o.WriteLine(" threat " + EnemySpawning.threatLevel + " bc " + BuildingSpawning.BuildingCount + " hud " + GameHud.buildingCount + " d " + GameHud.destructionValue);
        o.WriteLine(string.Join("|", Host.Controls.Select(c => c.text)));
        o.WriteLine(string.Join("\n", Host.Errors));
    }
}
