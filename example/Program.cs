// The host's part, as Unity plays it on a phone: it loads the GamePlay scene, plays frames, and hands
// on the user's touches, keys and waits, read as lines from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads commands from standard input, one per line. Each line is echoed with "&gt; " and then
/// carried out; a failure prints "cannot:" and the loop goes on to the next line.
/// </summary>
static class Program
{
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 seconds. Each command that acts plays this
    /// one frame so that the scene reacts to it.
    /// </summary>
    const float Frame = 1f / 60f;

    static void Main()
    {
        Host.Scene(GamePlayScene.Name, GamePlayScene.Build);
        Application.LoadLevel(GamePlayScene.Name);
        // Plays one second before the first command is read, so the Start coroutines of the scene
        // begin.
        Host.Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces split into no empty words. Blank lines and lines that start with #
            // are skipped without an echo.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Invoke wraps an exception thrown by a game method in a TargetInvocationException, so
            // the inner message shown here is the one the script raised. A missing argument fails
            // with IndexOutOfRangeException and is reported the same way.
            try { Carry(words); }
            catch (Exception e) { Console.WriteLine("cannot: " + (e.InnerException ?? e).Message); }
        }
        // The end of the input is the user closing the game.
        Host.Quit();
    }

    static void Carry(string[] w)
    {
        switch (w[0])
        {
            case "click":
                Component target = Script(w[1], true);
                // The text is converted to the first parameter's type, so "click GpUiManager
                // FireClicked true" passes true to the bool. Further parameters take their default
                // value, or a zero or null value when they have none.
                MethodInfo method = target.GetType().GetMethod(w[2]) ?? throw new Exception(w[1] + " has no public method " + w[2]);
                // The value given goes to the first parameter; those past it take their defaults.
                method.Invoke(target, method.GetParameters().Select((p, i) => i == 0 && w.Length > 3 ? Convert.ChangeType(w[3], p.ParameterType, CultureInfo.InvariantCulture)
                    : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                Host.Run(Frame);
                break;
            case "wait":
                Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "enter":
            case "stay":
            case "exit":
                // FindGameObjectsWithTag returns only active objects. The collider sent along is
                // the tagged object's own collider.
                GameObject other = GameObject.FindGameObjectsWithTag(w[2]).FirstOrDefault() ?? throw new Exception("no active object tagged " + w[2]);
                // For example, "exit" becomes "OnTriggerExit".
                string message = "OnTrigger" + char.ToUpper(w[0][0]) + w[0].Substring(1);
                Component zone = Script(w[1], true);
                Collider own = zone.GetComponent<Collider>();
                // A zone with no collider at all still gets the message.
                if (own != null && !own.enabled) throw new Exception("the collider of " + zone.name + " is disabled, and the engine sends no trigger to it");
                // SendMessage reaches every script on the zone's object that has the method.
                zone.gameObject.SendMessage(message, other.GetComponent<Collider>());
                Host.Run(Frame);
                break;
            case "slide":
                // The field may be private. After the slider value is set, the method named by the
                // fifth word runs with no arguments.
                Component owner = Script(w[1], true);
                ((Slider)Field(owner, w[2]).GetValue(owner)).value = float.Parse(w[3], CultureInfo.InvariantCulture);
                owner.GetType().GetMethod(w[4]).Invoke(owner, null);
                Host.Run(Frame);
                break;
            case "axis":
                // The value stays until it is set again. No frame is played here, so the next wait
                // or act applies it.
                CnInputManager.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The key name must match a KeyCode member exactly. bool.Parse accepts "true" or
                // "false" in any case.
                Host.Press(Enum.Parse<KeyCode>(w[1]), bool.Parse(w[2]));
                Host.Run(Frame);
                break;
            case "look":
                Component script = Script(w[1], false);
                // With only a script name, the object's activity is shown. Otherwise a property is
                // tried first and then a field, and a fourth word looks up that component on the
                // value's object.
                PropertyInfo property = w.Length == 2 ? null : script.GetType().GetProperty(w[2]);
                object value = w.Length == 2 ? script.gameObject : property != null ? property.GetValue(script) : Field(script, w[2]).GetValue(script);
                if (w.Length > 3) value = ((value as Component)?.gameObject ?? (GameObject)value).GetComponent(TypeNamed(w[3]) ?? throw new Exception("no component " + w[3]));
                Console.WriteLine(string.Join(".", w.Skip(1)) + " = " + Show(value));
                break;
            default:
                throw new Exception("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// Includes private instance fields, but GetField does not return private fields that are
    /// declared in a base class.
    /// </summary>
    static FieldInfo Field(Component script, string name) =>
        script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        ?? throw new Exception(script.GetType().Name + " has no field " + name);

    /// <summary>A component type of the game or the engine stand-in, by its name.</summary>
    static Type TypeNamed(string name) =>
        typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

    /// <summary>The scene's script of that name (<c>Script@object</c> names its object), on an active
    /// object, else one the game made while playing; a look may fall back to an inactive one.</summary>
    static Component Script(string name, bool activeOnly)
    {
        // Script@object limits the match to one object name. The `c &&` test skips components that
        // have been destroyed.
        string[] at = name.Split('@');
        var found = GamePlayScene.Scripts.Where(c => c && c.GetType().Name == at[0] && (at.Length == 1 || c.gameObject.name == at[1])).ToList();
        Component active = found.FirstOrDefault(c => c.gameObject.activeInHierarchy);
        if (active != null) return active;
        Type type = TypeNamed(at[0]);
        // FindObjectOfType and GameObject.Find return only active objects, so this fallback also
        // returns an active component.
        Component made = type == null ? null : at.Length == 1 ? UnityEngine.Object.FindObjectOfType(type) as Component : GameObject.Find(at[1])?.GetComponent(type);
        if (made != null) return made;
        if (found.Count == 0) throw new Exception("no " + name + " in the scene");
        return activeOnly ? throw new Exception("no active object holds " + name) : found[0];
    }

    /// <summary>
    /// InvariantCulture keeps the decimal point as "." whatever the machine's locale is.
    /// </summary>
    static string Number(float value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The order of the cases matters. Text, Image, Slider and Button are matched before the
    /// Behaviour case, and that case excludes MonoBehaviour so game scripts fall through to
    /// Convert.ToString. Arrays are shown item by item through this same method.
    /// </summary>
    static string Show(object value) => value switch
    {
        GameObject go => go.activeInHierarchy ? "active" : "inactive",
        Transform t => t.position + ", rotation " + t.eulerAngles,
        Text text => text.text,
        Image image => "fill " + Number(image.fillAmount) + ", alpha " + Number(image.color.a),
        Slider slider => Number(slider.value),
        Button button => button.interactable ? "interactable" : "not interactable",
        AudioSource source => (source.isPlaying ? "playing" : "not playing") + ", volume " + Number(source.volume),
        Animation animation => animation.isPlaying ? "playing" : "stopped",
        SWS.splineMove mover => mover.isMoving ? "moving" : "stopped",
        Behaviour behaviour when !(behaviour is MonoBehaviour) => behaviour.enabled ? "enabled" : "disabled",
        Renderer renderer => renderer.enabled ? "enabled" : "disabled",
        Rigidbody body => body.isKinematic ? "kinematic" : "not kinematic",
        Material material => material.mainTexture ? material.mainTexture.name : "none",
        Array array => "[" + string.Join(", ", array.Cast<object>().Select(Show)) + "]",
        null => "none",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}
