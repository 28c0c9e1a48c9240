// Plays Unity's part: builds the scene as Unity would load it, then reads lines from standard input:
//   frame [seconds] [key]            one frame (0.02 s by default), with that key down
//   <Class>.<member> [arguments]     calls that public method, static or on <Class>.Instance, or sets that field
// and prints one line of state after each.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Methods called through reflection throw TargetInvocationException, so the inner
                // message is printed instead; a bad line prints one error line and no state line,
                // and the loop goes on.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Awake runs inside each AddComponent call, so every Instance is set before the next line, but
    /// Start runs only on the first frame; the back-screen prefab is assigned after GameManager's
    /// Awake and before its Start.
    /// </summary>
    public static void BuildScene()
    {
        new GameObject("GameManager").AddComponent<GameManager>().BackScreen_Prefab = new GameObject("BackScreen");
        new GameObject("Backscreen_Manager").AddComponent<Backscreen_Manager>();
        new GameObject("c_tracker").AddComponent<c_tracker>();
        Combo_Handler combo = new GameObject("Combo_Handler").AddComponent<Combo_Handler>();
        combo.bonusNumber = new GameObject("bonusNumber").AddComponent<UILabel>();
        combo.bonusText = new GameObject("bonusText").AddComponent<UILabel>();
        combo.bonusCombo = new GameObject("bonusCombo").AddComponent<UILabel>();
        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        new GameObject("IAS_Manager").AddComponent<IAS_Manager>();
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so a blank line returns here and prints nothing, not even
        // the state line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "frame")
        {
            // "frame 0.1 Escape" plays 0.1 s with Escape down, and a bare "frame" plays 0.02 s
            // with no key; the key name must match a KeyCode member's case exactly, or Enum.Parse
            // throws.
            float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0.02f;
            EngineLoop.Frame(seconds, words.Length > 2 ? new[] { Enum.Parse<KeyCode>(words[2]) } : new KeyCode[0]);
        }
        else
        {
            Call(words);
        }
        // The state line is printed after each frame and each call, so the scene must already be
        // built or these Instance reads fail.
        Combo_Handler combo = Combo_Handler.Instance;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "timeScale={0} back={1} screens={2} bonusText=\"{3}\" scale={4:F2} alpha={5:F2} bonusNumber=\"{6}\" health={7}",
            Time.timeScale, Backscreen_Manager.Instance.windowState, GameManager.Instance.displayedPrefabs.Count,
            combo.bonusText.text, combo.bonusText.transform.localScale.x, combo.bonusText.alpha,
            combo.bonusNumber.text, GameManager.Instance.health));
    }

    /// <summary>As a UI button or another script would: words[0] is Class.member, the rest its arguments.</summary>
    private static void Call(string[] words)
    {
        // The class name is everything before the last dot; a word with no dot gives -1 here, and
        // Substring then throws.
        int dot = words[0].LastIndexOf('.');
        // The type is looked up only in the assembly that holds GameManager, and throwOnError
        // makes an unknown class name throw instead of returning null.
        Type type = typeof(GameManager).Assembly.GetType(words[0].Substring(0, dot), true);
        string member = words[0].Substring(dot + 1);
        FieldInfo instance = type.GetField("Instance");
        // Classes without a public static Instance field get a null target, so only their static
        // members can be used.
        object target = instance == null ? null : instance.GetValue(null);
        MethodInfo method = type.GetMethod(member);
        if (method == null)
        {
            FieldInfo field = type.GetField(member);
            // With no public method of that name, the first argument sets a field of the same
            // name, e.g. "GameManager.interstitialInterval 5" stores 5f; a missing argument throws
            // on words[1].
            field.SetValue(target, Convert.ChangeType(words[1], field.FieldType, CultureInfo.InvariantCulture));
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < args.Length; i++)
        {
            // Each word is converted to its parameter's type, and missing trailing words take the
            // parameter's declared default; e.g. "AdHandler.showAdvert false" fills the first
            // parameter and leaves the rest at their defaults, and extra words are ignored.
            args[i] = i + 1 < words.Length
                ? Convert.ChangeType(words[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture)
                : parameters[i].DefaultValue;
        }
        // Static methods take a null target; instance methods run on the Instance value.
        object result = method.Invoke(method.IsStatic ? null : target, args);
        if (method.ReturnType != typeof(void))
        {
            // A non-void result is printed before the state line, which Run writes afterwards.
            Console.WriteLine("=> " + Convert.ToString(result, CultureInfo.InvariantCulture));
        }
    }
}
