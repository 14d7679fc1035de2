/*
 * Turns one text line at a time into input for the running scene and prints what the scene shows.
 * Run splits the line into words and picks a command from the first word. Keys and axes go to
 * Engine, and time passes only through Engine.Step. The call command reaches a public method of a
 * live component by reflection. Show walks Engine.SceneObjects once and reads screen and sprite
 * names from the lists that Scenes fills. Errors are thrown to the caller, which prints them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands that reach the running scene, the way a player's taps and keys do:
/// call, key, hold, release, axis, frames, seconds and show.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so 0.5 is read and written with a
    /// dot on any machine.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Run(string line, TextWriter output)
    {
        // A null separator splits on any whitespace, and empty entries are dropped, so a run of
        // spaces or tabs counts as one gap.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped. A command missing its argument throws
        // on words[1], and the caller prints that as an error.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        switch (words[0])
        {
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                // One frame passes after the call so its effects are visible to the next command;
                // if the call throws, no frame passes.
                Engine.Step();
                break;
            case "key":
                // A tap: the key is down for exactly one Step, then released.
                KeyCode key = Key(words[1]);
                Engine.HoldKey(key);
                Engine.Step();
                Engine.ReleaseKey(key);
                break;
            case "hold":
                // hold and release pass no time, so follow them with frames or seconds.
                Engine.HoldKey(Key(words[1]));
                break;
            case "release":
                Engine.ReleaseKey(Key(words[1]));
                break;
            case "axis":
                // The axis name may contain spaces: every word between the command and the last
                // word is joined, and the last word is the value. For example, axis Mouse X 0.5
                // sets Mouse X to 0.5.
                Engine.SetAxis(string.Join(" ", words, 1, words.Length - 2), float.Parse(words[words.Length - 1], Invariant));
                break;
            case "frames":
                Frames(int.Parse(words[1], Invariant));
                break;
            case "seconds":
                // Seconds are rounded to a whole number of frames; with a frame time of 0.02,
                // seconds 1.5 steps 75 frames.
                Frames((int)Math.Round(float.Parse(words[1], Invariant) / Engine.FrameTime));
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0] + " (call, key, hold, release, axis, frames, seconds, show)");
                break;
        }
    }

    static void Frames(int count)
    {
        // A zero or negative count steps nothing.
        for (int i = 0; i < count; i++) Engine.Step();
    }

    static KeyCode Key(string name)
    {
        // Names match KeyCode members ignoring case, so space and Space both work; an unknown name
        // throws.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Calls a public method of the active component of that type, as a UI button does;
    /// Type[n] picks the n-th active one, for a screen with several buttons of a type.
    /// </summary>
    static void Call(string target, string[] args)
    {
        // The target is Type.Method or Type[n].Method: the last dot splits off the method, and the
        // first bracket, if present, ends the type name. For Type[2].Method, typeName is Type, nth
        // is 2 and methodName is Method.
        int dot = target.LastIndexOf('.'), bracket = target.IndexOf('[');
        string typeName = target.Substring(0, bracket < 0 ? dot : bracket), methodName = target.Substring(dot + 1);
        // n counts from 1, and without brackets the first match is used. Skip treats a count below
        // one as zero, so [0] picks the same component as [1].
        int nth = bracket < 0 ? 1 : int.Parse(target.Substring(bracket + 1, target.IndexOf(']') - bracket - 1), Invariant);
        // Types are found by simple name in the assembly that holds Account, and the first type
        // with that name is used.
        Type type = typeof(Account).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        if (type == null) throw new ArgumentException("no such type: " + typeName);
        // IsInstanceOfType also matches subclasses, and the order of Engine.SceneObjects decides
        // which component [n] refers to.
        Component component = Engine.SceneObjects().SelectMany(go => go.GetComponents<Component>()).Where(c => type.IsInstanceOfType(c)).Skip(nth - 1).FirstOrDefault();
        if (component == null) throw new ArgumentException("no active " + target.Substring(0, dot));
        // Overloads are told apart only by argument count, and inherited public instance methods
        // count too.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null) throw new ArgumentException("no public " + typeName + "." + methodName + " taking " + args.Length + " arguments");
        // Each word is converted to its parameter's type; a type that Convert cannot reach from a
        // string, such as an enum, throws here.
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, Invariant)).ToArray();
        // Invoke wraps the method's own exception. Rethrowing the inner one with its original
        // stack trace lets the caller print the game's error instead of the reflection wrapper.
        try { method.Invoke(component, values); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    /// <summary>Prints what the screen shows.</summary>
    public static void Show(TextWriter output)
    {
        List<GameObject> scene = Engine.SceneObjects();
        // Only screens registered through Scenes.Screen are named, in creation order, and only
        // while they are active in the hierarchy.
        output.WriteLine("screens: " + string.Join(", ", Scenes.ScreenList.Where(s => s.activeInHierarchy).Select(s => s.name)));
        foreach (GameObject go in scene)
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") output.WriteLine("text " + Path(go) + ": " + text.text);
            Image image = go.GetComponent<Image>();
            if (image != null) ShowImage(image, output);
            Outline outline = go.GetComponent<Outline>();
            // An enabled Outline marks a selected customization tab, so each one prints as a tab
            // line.
            if (outline != null && outline.enabled) output.WriteLine("tab: " + go.name);
        }

        SoundManager sound = SoundManager.instance;
        if (sound != null)
        {
            // The first playing track among menu, action and sneak music, checked in that order,
            // is reported.
            AudioSource music = new[] { sound.MenuMusic, sound.ActionMusic, sound.SneakMusic }.FirstOrDefault(m => m.isPlaying);
            output.WriteLine("music: " + (music == null ? "none" : music.gameObject.name) + "; music muted: " + YesNo(sound.MusicMuted) + "; sound muted: " + YesNo(sound.SoundMuted));
        }

        Player player = GameManager.instance.player;
        PlayerCustomization custom = player.myCustomization;
        // Skins holds one texture per clothing item in the same order, so the index of the
        // material's current texture is the clothing index.
        if (Menu_Manager.instance.MainMenu.activeInHierarchy || Menu_Manager.instance.CustomizeMenu.activeInHierarchy)
            output.WriteLine("character: " + Database.instance.Clothing[custom.Skins.IndexOf(custom.playerMaterial.mainTexture)].Name + ", " + custom.curHat.name + ", " + custom.curGlasses.name + ", " + custom.curWeapon.gameObject.name);
        // Outside a started game, and with the HUD hidden, nothing about the player or the room is
        // printed.
        if (!GameManager.instance.GameStarted && !UIManager.instance.InterfaceScreen.activeInHierarchy) return;

        // localEulerAngles runs from 0 to 360; angles above 180 are shifted down, so 350 prints as
        // -10.
        float pitch = player.mainCam.transform.localEulerAngles.x;
        output.WriteLine(string.Format(Invariant, "player: at {0} facing {1:F0} pitch {2:F0}, {3}, health {4:F0}/{5:F0}", player.transform.position,
            player.transform.eulerAngles.y, pitch > 180 ? pitch - 360 : pitch, player.playerState, player.myCharacter.Health, player.myCharacter.MaxHealth));
        if (player.targetEnemy != null)
            output.WriteLine("locked on: " + player.targetEnemy.gameObject.name + " " + EnemyIndex(player.targetEnemy));
        // Every Enemy in the scene is listed, dead ones included. The state is checked as dead
        // first, then alerted, then patrolling.
        foreach (Enemy enemy in scene.Select(go => go.GetComponent<Enemy>()).Where(e => e != null))
            output.WriteLine(string.Format(Invariant, "enemy {0}: at {1} facing {2:F0}, {3}, health {4:F0}/{5:F0}", EnemyIndex(enemy), enemy.transform.position,
                enemy.transform.eulerAngles.y, enemy.Dead ? "dead" : enemy.Alerted ? "alerted" : "patrolling", enemy.Health, enemy.maxHealth));
        foreach (Loot loot in scene.Select(go => go.GetComponent<Loot>()).Where(l => l != null))
            output.WriteLine("loot: at " + loot.transform.position);
        Radar radar = UIManager.instance.currentRadar;
        if (radar != null && radar.gameObject.activeInHierarchy)
            output.WriteLine("radar " + radar.gameObject.name + string.Format(Invariant, " turned {0:F0}", radar.transform.localEulerAngles.z) + ": exit at " + Flat(radar.Exit.transform.localPosition) + ", blips "
                + string.Join(", ", radar.Blips.Select(b => Flat(b.image.transform.localPosition))));
    }

    static void ShowImage(Image image, TextWriter output)
    {
        List<string> state = new List<string>();
        string sprite;
        // Only sprites made by Scenes.Sprite have names; any other sprite adds nothing.
        if (image.sprite != null && Scenes.SpriteNames.TryGetValue(image.sprite, out sprite)) state.Add(sprite);
        // Black needs all three channels at zero. Grey needs the three channels equal and below
        // one, so pure white is not reported.
        if (image.color.r == 0 && image.color.g == 0 && image.color.b == 0) state.Add("black");
        else if (image.color.r < 1 && image.color.r == image.color.g && image.color.g == image.color.b) state.Add("grey");
        if (image.color.a < 1) state.Add(string.Format(Invariant, "alpha {0:F2}", image.color.a));
        if (image.fillAmount != 1) state.Add(string.Format(Invariant, "fill {0:F2}", image.fillAmount));
        if (!image.enabled) state.Add("hidden");
        // A white, opaque, fully filled, enabled image with an unnamed sprite prints no line at
        // all.
        if (state.Count > 0) output.WriteLine("image " + Path(image.gameObject) + ": " + string.Join(", ", state));
    }

    static int EnemyIndex(Enemy enemy)
    {
        // Numbers an enemy by its position in the current room's list, counting from 1, so an
        // enemy missing from that list gets 0.
        return LevelManager.instance.currentRoom.Enemies.IndexOf(enemy) + 1;
    }

    static string YesNo(bool value)
    {
        return value ? "yes" : "no";
    }

    static string Flat(Vector3 v)
    {
        // Keeps only x and y, to two decimals, for markers laid out on the radar's plane.
        return string.Format(Invariant, "({0:F2}, {1:F2})", v.x, v.y);
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        // The topmost ancestor is left out. For Canvas/HUD/Ammo the loop adds HUD and stops at
        // Canvas, giving HUD/Ammo. A root, or an object directly under one, prints its bare name.
        for (Transform t = go.transform.parent; t != null && t.parent != null; t = t.parent) path = t.gameObject.name + "/" + path;
        return path;
    }
}
