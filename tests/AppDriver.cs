using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host's own scene on the shipped data and drives it with the host's commands.</summary>
public class AppDriver
{
    public Player player;
    public string screen;

    public AppDriver(string scene = "app")
    {
        player = new Player(scene, Path.Combine(AppContext.BaseDirectory, "data"));
        player.Frames(Player.SettleTime);
        screen = player.Screen();
    }

    /// <summary>Runs the commands in turn; the screen after the last one is kept.</summary>
    public string Do(params string[] commands)
    {
        foreach (string c in commands) screen = player.Run(c);
        return screen;
    }

    public static GameObject Obj(string name)
    {
        return Engine.SceneObjects().First(g => g.name == name);
    }

    public static T Get<T>(string name)
    {
        return Obj(name).GetComponent<T>();
    }

    /// <summary>A serialized field, private ones included.</summary>
    public static T Field<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    public static bool Visible(string name)
    {
        return Player.Visible().Any(g => g.name == name);
    }

    public NavigationScript Nav { get { return Get<NavigationScript>("Navigation"); } }
    public DatasManagerScript Datas { get { return Get<DatasManagerScript>("DatasManager"); } }

    /// <summary>From start-up past onboarding to product selection.</summary>
    public AppDriver Started()
    {
        Do("wait 3", "click 4", "click Get started");
        return this;
    }

    /// <summary>Ring: 18kt gold from Peru, natural stone diamond from Botswana, made in Europe.</summary>
    public AppDriver RingResults()
    {
        Started().Do("click Ring", "click Band :", "click 18kt gold", "click Stone :", "click natural stone diamond", "click OK",
            "click Band :", "click Peru", "click Stone :", "click Botswana", "click OK",
            "click Manufacturing Region :", "click Europe", "click OK");
        return this;
    }
}
