using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Stand-in for the Kongregate portal's web page that hosts the player: it answers the initAPI eval
/// by sending OnKongregateAPILoaded with the user's "ID|NAME|TOKEN" to the object named "kong", on
/// the next frame as a browser would, and prints each kongregate.stats.submit call it receives.
/// </summary>
public class KongregatePage
{
    readonly string userInfo;
    readonly TextWriter output;
    string pendingTarget, pendingMethod;

    public KongregatePage(string userInfo, TextWriter output)
    {
        this.userInfo = userInfo;
        this.output = output;
    }

    public void Receive(string function, object[] args)
    {
        if (args == null && function.Contains("kongregateUnitySupport.initAPI('kong', 'OnKongregateAPILoaded')"))
        {
            pendingTarget = "kong";
            pendingMethod = "OnKongregateAPILoaded";
        }
        else if (function == "kongregate.stats.submit")
            output.WriteLine("kongregate.stats.submit " + args[0] + " " + args[1]);
    }

    public void Answer()
    {
        if (pendingTarget == null) return;
        GameObject target = GameObject.Find(pendingTarget);
        if (target != null) target.SendMessage(pendingMethod, userInfo);
        pendingTarget = null;
    }
}
