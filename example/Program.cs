/*
 * Runs the game without a player, driven from standard input. Main boots IntroScene through
 * Host.Boot, then echoes each line and passes it to Host.Do until quit, end of input or
 * Engine.quit. Do splits a command word from the rest of the line and refuses purchase grants. It
 * turns any other command into an action on the scene, followed by one Engine.Frame. Press finds a
 * handler by reflection, as a button click would, and Look prints the active UI tree and, during a
 * run, the car and the next road tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: starts IntroScene and reads commands from standard input.
/// </summary>
static class Program
{
    static void Main()
    {
        Host.Boot();
        string line;
        // Engine.quit is tested before reading, so a quit raised by the game stops the loop
        // without taking another line; a null line means input has ended.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Each command is echoed with "> " so the transcript shows which output followed which
            // command.
            Console.WriteLine("> " + line);
            // The test runs on the trimmed line and before Host.Do, so quitting runs no frame.
            if (line.Trim() == "quit") break;
            Host.Do(line);
        }
    }
}

static class Host
{
    /// <summary>Purchase grants: only the billing service sends them, and it never pays here.</summary>
    static readonly string[] Unpaid = { "CallUnity_PurchaseSuccess", "InAppSuccess" };

    /// <summary>Starts the game as the player does: IntroScene first, one frame run.</summary>
    public static void Boot(string scene = "IntroScene")
    {
        Scenes.Register();
        // Resetting the time scale and the quit flag means that calling Boot again starts unpaused
        // and running, whatever the last run left.
        Time.timeScale = 1;
        Engine.quit = false;
        SceneManager.LoadSceneAsync(scene);
        // The load request is followed by one frame, the same single step each acting command in
        // Do ends with.
        Engine.Frame();
    }

    public static void Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // arg is the rest of the line, trimmed, with the spaces inside it kept; it is null when
        // only a command word was given.
        string arg = words.Length > 1 ? words[1].Trim() : null;
        // Only the first word of the argument is compared, for send and press alike, so "send
        // InAppSuccess x" is refused before any frame runs.
        if ((words[0] == "send" || words[0] == "press") && arg != null && Unpaid.Contains(arg.Split(' ')[0]))
        {
            Console.WriteLine("refused: billing does not pay here, so no purchase is granted");
            return;
        }
        switch (words[0])
        {
            // look, wait, seed and the help text return here, so unlike the commands that break
            // they add no Engine.Frame of their own.
            case "look": Console.Write(Look()); return;
            // The invariant culture makes "0.5" parse as a half second whatever the machine's
            // locale.
            case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "press": Press(arg); break;
            // Any argument is ignored; the key is always Escape.
            case "key": Input.Press(KeyCode.Escape); break;
            case "drag":
                Transform scroll = GameObject.Find("ScrollView").transform;
                // DX is added to ScrollView's local x, moving every garage slot under it by that
                // much before the frame below runs.
                scroll.localPosition += new Vector3(float.Parse(arg), 0, 0);
                break;
            case "send":
                string[] parts = arg.Split(new[] { ' ' }, 2);
                GameObject.Find("AndroidPluginManager").SendMessage(parts[0], parts.Length > 1 ? parts[1] : "");
                break;
            case "seed": UnityEngine.Random.InitState(int.Parse(arg)); return;
            default: Console.WriteLine("commands: look, wait S, press METHOD [ARG], key escape, drag DX, send METHOD [ARG], seed N, quit"); return;
        }
        // press, key, drag and send all end here, with exactly one frame.
        Engine.Frame();
    }

    /// <summary>A click: calls the public METHOD of the active script that has it.</summary>
    static void Press(string text)
    {
        string[] words = text.Split(new[] { ' ' }, 2);
        // Scripts are tried in Engine.Objects order, over active objects only. The first one that
        // declares a public instance method of that name handles the press. DeclaredOnly keeps
        // inherited members, such as those of MonoBehaviour, from matching.
        foreach (MonoBehaviour script in Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            MethodInfo method = script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method == null) continue;
            ParameterInfo[] parameters = method.GetParameters();
            // Only the first parameter is filled, from the text after the method name; a method
            // with no parameters gets no arguments.
            object[] args = parameters.Length == 0 ? null : new[] { Argument(parameters[0].ParameterType, words.Length > 1 ? words[1] : "") };
            // An exception thrown inside the handler is printed as its type and message and the
            // loop goes on; either way no other script is tried.
            try { method.Invoke(script, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            return;
        }
        Console.WriteLine("no active script has " + words[0]);
    }

    /// <summary>
    /// Turns the press argument into the handler's parameter. Strings pass as written, and
    /// GameObject parameters get the first object of that name, active or not. Any other type gets
    /// that object's first component of the type. A Toggle on the object is flipped first, so
    /// "press X MusicToggle" hands X the toggle already changed, as a click would.
    /// </summary>
    static object Argument(Type type, string word)
    {
        if (type == typeof(string)) return word;
        GameObject go = Scene().FirstOrDefault(o => o.name == word);
        if (type == typeof(GameObject)) return go;
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;
        return go.GetComponents<Component>().First(c => type.IsInstanceOfType(c));
    }

    static IEnumerable<GameObject> Scene() { return Engine.Objects; }

    /// <summary>The screen: active UI with texts and toggles, open popups; in a run the car and the road ahead.</summary>
    public static string Look()
    {
        var s = new StringBuilder();
        // Drawing starts at root objects only; Draw walks down from each.
        foreach (GameObject go in Scene().Where(o => o.transform.parent == null)) Draw(go, 0, s);
        GarageManager gm = Scene().Select(o => o.GetComponent<GarageManager>()).FirstOrDefault(c => c != null);
        if (gm != null)
            s.Append("cars: ").Append(string.Join(", ", gm.Car.Select(c => c.name + (Mathf.Abs(c.transform.position.x) < 85 ? " [centre]" : "")
                + (c.transform.GetChild(0).GetComponent<Renderer>().material.shader?.name == "Unlit/Color" ? " (grey)" : "")))).Append('\n');
        GameController gc = Scene().Select(o => o.GetComponent<GameController>()).FirstOrDefault(c => c != null);
        if (gc != null && gc.playerObject)
        {
            Transform car = gc.playerObject;
            // A true crossDirection is shown as the right lane.
            s.AppendFormat("car: tile {0}, position {1}, heading {2:0}, lane {3}, score {4}, crush {5}, combo {6}{7}\n", gc.currentGroundCount, car.position,
                car.localEulerAngles.y, gc.crossDirection ? "right" : "left", gc.scoreText.text, gc.KillText.text, gc.comboCount, gc.gameOver ? ", game over" : "");
            // Lists up to ten tiles numbered from the current count on: with currentGroundCount 5,
            // those of tiles 5 to 14 that are in play.
            foreach (GroundManager tile in Tiles().Where(t => int.Parse(t.name) >= gc.currentGroundCount).Take(10))
            {
                var things = new List<string>();
                for (int i = 0; i < tile.transform.childCount; i++)
                {
                    Transform c = tile.transform.GetChild(i);
                    // The road surface child is left out, so only things placed on the tile are
                    // listed.
                    if (c.name == "ground" || c.name == "ground2") continue;
                    // A human counts as crushed once its first child is inactive. Obstacles and
                    // humans get a side from the sign of their local x, with below zero being
                    // left.
                    things.Add(c.name + (c.CompareTag("human") && !c.GetChild(0).gameObject.activeSelf ? " (crushed)" : "")
                        + (c.CompareTag("obstacle") || c.CompareTag("human") ? (c.localPosition.x < 0 ? " left" : " right") : ""));
                }
                // A tile whose first child is named ground2 came from the ground2 prefab and is
                // shown as a bend.
                s.AppendFormat("  tile {0}: direction {1}{2} {3}\n", tile.name, tile.groundDirection, tile.transform.GetChild(0).name == "ground2" ? " bend" : "", string.Join(", ", things));
            }
        }
        return s.ToString();
    }

    /// <summary>Road tiles in play, in order.</summary>
    public static IEnumerable<GroundManager> Tiles()
    {
        int n;
        // Only active objects whose name is an integer count; ordering by the parsed number puts
        // 10 after 9 rather than after 1.
        return Scene().Where(o => o.activeInHierarchy && int.TryParse(o.name, out n)).Select(o => o.GetComponent<GroundManager>())
            .Where(g => g != null).OrderBy(g => int.Parse(g.name));
    }

    static void Draw(GameObject go, int depth, StringBuilder s)
    {
        // An inactive object hides its whole subtree, since its children are not visited.
        if (!go.activeSelf) return;
        Text text = go.GetComponent<Text>();
        Toggle toggle = go.GetComponent<Toggle>();
        Image image = go.GetComponent<Image>();
        // Only objects with a RectTransform are printed, yet children are always walked. UI under
        // a plain object such as Messages therefore still shows, indented two spaces per level of
        // nesting.
        if (go.GetComponent<RectTransform>() != null)
            s.Append(new string(' ', depth * 2)).Append(go.name).Append(text != null ? ": " + text.text.Replace("\n", " / ") : "")
                .Append(image != null && image.rectTransform.sizeDelta.x != 0 ? " width " + image.rectTransform.sizeDelta.x : "")
                .Append(toggle != null ? (toggle.isOn ? " [on]" : " [off]") : "").Append('\n');
        for (int i = 0; i < go.transform.childCount; i++) Draw(go.transform.GetChild(i).gameObject, depth + 1, s);
    }
}
