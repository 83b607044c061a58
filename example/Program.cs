/*
 * Drives the game from text commands. It sets the save folder, builds the scene and runs start-up
 * frames, then reads standard input line by line: each line is echoed, carried out by Execute and
 * followed by more frames. Commands find objects by slash-separated name paths (Find), send
 * pointer events to handler components (tap, drag), or call a public method by reflection on the
 * single active component of a named type (press). Bad input prints a message and exceptions
 * thrown inside game methods are logged; either way the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Starts the game and does the engine's part: builds the scene, runs the frames and passes the
/// player's input on. Reads one command a line from standard input (see README.md); after each
/// it runs 1.5 s of frames at 30 a second. The optional argument names the folder for saved data.
/// </summary>
public static class Program
{
    /// <summary>
    /// 1.5 s in steps of 1/30 s is 45 steps per command.
    /// </summary>
    private const float FrameTime = 1f / 30;
    private const float SecondsAfterCommand = 1.5f;

    public static void Main(string[] args)
    {
        // The folder is made absolute and set before Scene.Build, so nothing built later sees the
        // default path.
        if (args.Length > 0)
        {
            Application.persistentDataPath = Path.GetFullPath(args[0]);
        }
        Scene.Build();
        EngineLoop.Run(SecondsAfterCommand, FrameTime);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops the empty words that repeated spaces would give; a blank
            // line yields no words and is skipped without running frames.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // quit is not echoed and runs no further frames before EngineLoop.Quit.
            if (words[0] == "quit")
            {
                break;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                Execute(words);
            }
            catch (TargetInvocationException e)
            {
                // Press calls game methods through MethodInfo.Invoke, which wraps their
                // exceptions; only the inner one is logged and the session continues.
                Debug.LogError(e.InnerException);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // For example, "drag" with no offset throws IndexOutOfRangeException, and "wait
                // soon" throws FormatException.
                Console.WriteLine("Not understood: " + line.Trim() + " (" + e.Message + ")");
            }
            // Frames run after every command, including one that failed, so "wait 2" plays 2 s and
            // then another 1.5 s.
            EngineLoop.Run(SecondsAfterCommand, FrameTime);
        }
        EngineLoop.Quit();
    }

    private static void Execute(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                // A missing object (already reported by Find) or an object with no click handler
                // makes the tap do nothing.
                Find(words[1])?.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
                break;
            case "drag":
                Drag(Find(words[1]), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "press":
                // With a number, only a method taking one int matches; without one, only a
                // parameterless method matches.
                Press(words[1], words.Length > 2 ? int.Parse(words[2]) : (int?)null);
                break;
            case "back":
                EngineLoop.PressBackKey();
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture), FrameTime);
                break;
            case "show":
                foreach (GameObject root in EngineLoop.RootObjects)
                {
                    Show(root, 0);
                }
                break;
            default:
                Console.WriteLine("Commands: tap PATH, drag PATH DY, press TYPE.METHOD [N], back, wait SECONDS, show, quit");
                break;
        }
    }

    /// <summary>The active object at a path of names from a root; a number picks a child by its index.</summary>
    private static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // The first segment is matched against root objects, later ones against children. For
        // example, "Canvas/1" is GameScreen, because HomeScreen is Canvas's child 0. A segment
        // made only of digits is always read as an index, never as a name.
        Transform found = EngineLoop.RootObjects.FirstOrDefault(g => g.name == names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            if (found == null)
            {
                break;
            }
            Transform parent = found;
            found = int.TryParse(name, out int index)
                ? (index < parent.childCount ? parent.GetChild(index) : null)
                : Enumerable.Range(0, parent.childCount).Select(parent.GetChild).FirstOrDefault(t => t.name == name);
        }
        // The path can resolve to an object that is hidden because a parent is inactive; such an
        // object is still refused.
        if (found == null || !found.gameObject.activeInHierarchy)
        {
            Console.WriteLine("No active object at " + path);
            return null;
        }
        return found.gameObject;
    }

    private static void Drag(GameObject target, float dy)
    {
        if (target == null)
        {
            return;
        }
        // The handlers see one jump from y 0 to y dy: one OnDrag and no intermediate positions.
        // Each handler that is missing is skipped.
        target.GetComponent<IBeginDragHandler>()?.OnBeginDrag(new PointerEventData { position = new Vector2(0, 0) });
        target.GetComponent<IDragHandler>()?.OnDrag(new PointerEventData { position = new Vector2(0, dy) });
        target.GetComponent<IEndDragHandler>()?.OnEndDrag(new PointerEventData { position = new Vector2(0, dy) });
    }

    /// <summary>What a button does: calls a public method of the one active component of a type.</summary>
    private static void Press(string typeAndMethod, int? argument)
    {
        // Only the simple type name is compared. A name without a dot makes parts[1] throw
        // IndexOutOfRangeException, which Program reports as not understood.
        string[] parts = typeAndMethod.Split('.');
        Component[] components = AllObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == parts[0]).ToArray();
        // Refusing when there are zero or several matches keeps a press from reaching the wrong
        // instance.
        if (components.Length != 1)
        {
            Console.WriteLine(components.Length + " active " + parts[0] + " components: no button to press");
            return;
        }
        // GetMethods returns public methods only, inherited ones included. An overload is picked
        // by its exact parameter list, so a method taking a long or two ints is never called.
        MethodInfo method = components[0].GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1]
            && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(argument == null ? Type.EmptyTypes : new[] { typeof(int) }));
        if (method == null)
        {
            Console.WriteLine("No button for " + typeAndMethod);
            return;
        }
        method.Invoke(components[0], argument == null ? null : new object[] { argument.Value });
    }

    private static IEnumerable<GameObject> AllObjects()
    {
        return EngineLoop.RootObjects.SelectMany(Descendants);
    }

    private static IEnumerable<GameObject> Descendants(GameObject gameObject)
    {
        // Depth-first pre-order over every object, including inactive ones; Press filters them
        // afterwards.
        return new[] { gameObject }.Concat(Enumerable.Range(0, gameObject.transform.childCount)
            .SelectMany(i => Descendants(gameObject.transform.GetChild(i).gameObject)));
    }

    /// <summary>Prints an active object and its text, then its active children indented.</summary>
    private static void Show(GameObject gameObject, int depth)
    {
        // Recursion stops at an inactive object, so its whole subtree is left out even when its
        // children are active themselves.
        if (!gameObject.activeSelf)
        {
            return;
        }
        Text text = gameObject.GetComponent<Text>();
        // Each level indents two spaces, and newlines in the text become spaces so each object
        // stays on one line, e.g. "    Title: Pack 1".
        Console.WriteLine(new string(' ', depth * 2) + gameObject.name + (text == null ? "" : ": " + text.text.Trim().Replace('\n', ' ')));
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Show(gameObject.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
