// Stand-in for the Unity player: puts each MonoBehaviour named on the command line on a GameObject
// of one scene (Awake, OnEnable), then runs frames (Start, Update, OnGUI). It prints the buttons of a
// frame when they change, reads a button label from standard input and clicks it in the next frame;
// the end of input ends the player.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: UnityPlayer MonoBehaviourName [MonoBehaviourName ...]");
            return 2;
        }
        foreach (string typeName in args)
        {
            Type type = typeof(PlayerPrefsManager).Assembly.GetType(typeName);
            if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                Console.Error.WriteLine("no MonoBehaviour named " + typeName);
                return 2;
            }
            // A singleton that an earlier one already created is not made twice.
            if (FindOfType(type) == null)
                new GameObject(typeName).AddComponent(type);
        }
        string click = null;
        string shown = null;
        while (true)
        {
            List<string> buttons = PlayerHost.Frame(click);
            string labels = string.Join(Environment.NewLine, buttons);
            if (buttons.Count > 0 && labels != shown)
            {
                Console.WriteLine("[buttons]" + Environment.NewLine + labels);
                shown = labels;
            }
            click = Console.ReadLine();
            if (click == null) break;
            click = click.Trim();
        }
        PlayerHost.ClearScene();
        return 0;
    }

    private static Component FindOfType(Type type)
    {
        foreach (GameObject go in GameObject.AllObjects)
            foreach (Component c in go.Components)
                if (type.IsInstanceOfType(c)) return c;
        return null;
    }
}
