// The host's part of the game, as Unity's player does it: loads the main menu of the levels in
// Levels.cs, then takes the player's hands and eyes from typed commands, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each frame the commands run advances time by this amount, 1/30 of a second.
    /// </summary>
    private const float FrameLength = 1f / 30;

    /// <summary>
    /// Exactly one argument, one of Levels.Modes, is required. Anything else prints the usage and
    /// exits with 1 before any level is built.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length != 1 || Array.IndexOf(Levels.Modes, args[0]) < 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- " + string.Join("|", Levels.Modes));
            return 1;
        }

        Levels.Install(args[0]);
        Host.LoadLevel(0);
        string line;

        // Reads commands until input ends or the game sets Host.quit.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
        }

        return 0;
    }

    /// <summary>
    /// Runs one command; what it prints goes to output.
    /// </summary>
    public static void Execute(string line, TextWriter output)
    {
        // Repeated spaces give no empty words, so "key  Space" splits into two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        if (words.Length == 0)
        {
            return;
        }

        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds are rounded to whole frames. "wait 1" gives 30 frames, and "wait
                    // 0.01" gives 0.3, which rounds to 0 frames. The loop stops early if the game
                    // quits.
                    for (int i = (int) Math.Round(Parse<float>(words[1]) / FrameLength); i > 0 && !Host.quit; i--)
                    {
                        Host.Frame(FrameLength);
                    }
                    break;
                case "tap":
                    // A tap and a key press each run one frame. Hold, release and tilt only change
                    // Input and run no frame.
                    Input.touchCount = 1;
                    Host.Frame(FrameLength);
                    break;
                case "key":
                    Input.PressKey(Parse<KeyCode>(words[1]));
                    Host.Frame(FrameLength);
                    break;
                case "hold":
                    Input.HoldKey(Parse<KeyCode>(words[1]));
                    break;
                case "release":
                    Input.ReleaseKey(Parse<KeyCode>(words[1]));
                    break;
                case "tilt":
                    // Tilt sets only the x axis of the acceleration.
                    Input.acceleration = new Vector3(Parse<float>(words[1]), 0, 0);
                    break;
                case "call":
                    // Every word after the method name is passed as an argument.
                    Call(Find(words[1]), words[2], words[3..], output);
                    break;
                case "set":
                    Member(Find(words[1]), words[2], words[3]);
                    break;
                case "get":
                    output.WriteLine(Member(Find(words[1]), words[2], null));
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // An unknown type or member is told by its message, what a call throws in full.
            output.WriteLine(e is ArgumentException ? e.Message : e is TargetInvocationException ? e.InnerException : e);
        }
    }

    private static T Parse<T>(string text)
    {
        return (T) Convert(text, typeof(T));
    }

    private static object Convert(string text, Type type)
    {
        // Enums are parsed by name. Every other type goes through ChangeType with the invariant
        // culture, so a decimal is written "0.5", not "0,5".
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The first active component of the type named.
    /// </summary>
    private static Component Find(string typeName)
    {
        foreach (Component component in Host.Components())
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                if (type.Name == typeName)
                {
                    return component;
                }
            }
        }

        throw new ArgumentException("no active " + typeName);
    }

    private static void Call(Component component, string methodName, string[] args, TextWriter output)
    {
        // Only public methods are found, matched by name and argument count. Among overloads with
        // the same count, the first in GetMethods order is taken.
        MethodInfo method = Array.Find(component.GetType().GetMethods(), m => m.Name == methodName && m.GetParameters().Length == args.Length);

        if (method == null)
        {
            throw new ArgumentException("no method " + methodName + " with " + args.Length + " arguments on " + component.GetType().Name);
        }

        object[] values = new object[args.Length];

        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Convert(args[i], method.GetParameters()[i].ParameterType);
        }

        object result = method.Invoke(component, values);

        // A void method prints nothing. A method that returns null prints an empty line.
        if (method.ReturnType != typeof(void))
        {
            output.WriteLine(result);
        }
    }

    /// <summary>
    /// Reads a field or property, or sets it when value is given.
    /// </summary>
    private static object Member(Component component, string name, string value)
    {
        // Only public fields and properties are found.
        FieldInfo field = component.GetType().GetField(name);
        PropertyInfo property = component.GetType().GetProperty(name);

        if (field == null && property == null)
        {
            throw new ArgumentException("no member " + name + " on " + component.GetType().Name);
        }

        Type type = field != null ? field.FieldType : property.PropertyType;

        if (value != null && field != null)
        {
            field.SetValue(component, Convert(value, type));
        }
        else if (value != null)
        {
            property.SetValue(component, Convert(value, type));
        }

        // After a set, the value is read back, so it reflects what the field or property now
        // holds.
        return field != null ? field.GetValue(component) : property.GetValue(component);
    }

    /// <summary>
    /// What the screen shows: the level, then each active text and slider.
    /// </summary>
    private static void Show(TextWriter output)
    {
        // The level number comes first, followed by each text and slider in Host.Components order.
        output.WriteLine("level " + Application.loadedLevel);

        foreach (Component component in Host.Components())
        {
            if (component is Text)
            {
                output.WriteLine(component.name + ": " + ((Text) component).text);
            }
            else if (component is Slider)
            {
                // Slider values are printed with the invariant culture, so the decimal point is
                // always a dot.
                output.WriteLine(component.name + ": " + ((Slider) component).value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
