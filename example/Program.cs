// The host's part, as Unity plays it on a phone: it loads the GamePlay scene, plays frames, and hands
// on the user's touches, keys and waits, read as lines from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const float Frame = 1f / 60f;

    static void Main()
    {
        Host.Scene(GamePlayScene.Name, GamePlayScene.Build);
        Application.LoadLevel(GamePlayScene.Name);
        Host.Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Carry(words); }
            catch (Exception e) { Console.WriteLine("cannot: " + (e.InnerException ?? e).Message); }
        }
    }

    static void Carry(string[] w)
    {
        switch (w[0])
        {
            case "click":
                Component target = Script(w[1], true);
                MethodInfo method = target.GetType().GetMethod(w[2]) ?? throw new Exception(w[1] + " has no public method " + w[2]);
                ParameterInfo[] p = method.GetParameters();
                method.Invoke(target, p.Length == 0 ? null : new[] { Convert.ChangeType(w[3], p[0].ParameterType, CultureInfo.InvariantCulture) });
                Host.Run(Frame);
                break;
            case "wait":
                Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "enter":
            case "exit":
                GameObject other = GameObject.FindGameObjectsWithTag(w[2]).FirstOrDefault() ?? throw new Exception("no active object tagged " + w[2]);
                Script(w[1], true).gameObject.SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other.GetComponent<Collider>());
                Host.Run(Frame);
                break;
            case "axis":
                CnInputManager.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                Host.Press(Enum.Parse<KeyCode>(w[1]), bool.Parse(w[2]));
                Host.Run(Frame);
                break;
            case "look":
                Component script = Script(w[1], false);
                FieldInfo field = script.GetType().GetField(w[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new Exception(w[1] + " has no field " + w[2]);
                Console.WriteLine(w[1] + "." + w[2] + " = " + Show(field.GetValue(script)));
                break;
            default:
                throw new Exception("unknown command " + w[0]);
        }
    }

    /// <summary>The scene's script of that name, on an active object; a look may fall back to an inactive one.</summary>
    static Component Script(string name, bool activeOnly)
    {
        var found = GamePlayScene.Scripts.Where(c => c && c.GetType().Name == name).ToList();
        if (found.Count == 0) throw new Exception("no " + name + " in the scene");
        return found.FirstOrDefault(c => c.gameObject.activeInHierarchy)
            ?? (activeOnly ? throw new Exception("no active object holds " + name) : found[0]);
    }

    static string Show(object value) => value switch
    {
        GameObject go => go.activeInHierarchy ? "active" : "inactive",
        Text text => text.text,
        Image image => image.fillAmount.ToString(CultureInfo.InvariantCulture),
        Slider slider => slider.value.ToString(CultureInfo.InvariantCulture),
        AudioSource source => source.isPlaying ? "playing" : "not playing",
        null => "none",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
