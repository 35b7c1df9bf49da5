// The player's typed commands: what a person's taps, tilts and pedals, or the physics engine,
// would do to the running game.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// The usage text, printed for an unknown command and after any error the catch below takes.
    /// </summary>
    const string Help =
        "wait S            run the game for S simulated seconds at once\n" +
        "step [N]          run N frames\n" +
        "tap PATH          tap the button at PATH (sends it OnClick); PATH#N picks the N-th of that name\n" +
        "send PATH MSG [A] send message MSG (with argument A) to the object at PATH\n" +
        "set PATH SCRIPT FIELD VALUE   set a script's inspector field or property (a number, true/false or text)\n" +
        "trigger A B [Enter|Stay|Exit]   raise a trigger between two objects\n" +
        "collide A B       raise a collision between two objects\n" +
        "key NAME 1|0      hold or let go a key (up, down, left, right, space, ...)\n" +
        "tilt X Y Z        set the device's acceleration\n" +
        "mouse X Y 1|0     move the pointer to a screen point, pressing or releasing its button\n" +
        "pause | resume    send the app to the background or bring it back\n" +
        "show [PATH]       list the active objects, or show one: position, rotation, scale, materials (colour,\n" +
        "                  texture offset), colliders ((off) when switched off), sounds (and a terrain's heights)\n" +
        "labels            print the texts of the active labels\n" +
        "quit";

    /// Runs one command line; false when the player should stop.
    public static bool Run(string line)
    {
        // Splitting on spaces with empty entries removed makes runs of spaces count as one, and a
        // blank line does nothing. Text with spaces survives only where a command rejoins the
        // remaining words: send's argument, set's value and show's path.
        string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        try
        {
            // A missing argument makes an index such as a[1] throw IndexOutOfRangeException, which
            // the catch turns into a message plus the help text.
            switch (a[0])
            {
                case "wait": EngineHost.Advance(Float(a[1])); break;
                // Without a count one frame runs. A count of 0 or below runs none.
                case "step": for (int i = a.Length > 1 ? int.Parse(a[1]) : 1; i > 0; i--) EngineHost.Step(); break;
                // DontRequireReceiver means an object with no OnClick handler simply ignores the
                // tap instead of raising an error.
                case "tap": Find(a[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); break;
                case "send": Find(a[1]).SendMessage(a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null, SendMessageOptions.DontRequireReceiver); break;
                case "set":
                    // The script is found by its type name, and a field is tried before a property
                    // of the same name. The text is converted to that member's type using the
                    // invariant culture, so "0.5" parses on any locale. If neither member exists,
                    // the NullReferenceException is caught and the help text is printed.
                    Component script = Find(a[1]).GetComponent(a[2]);
                    System.Reflection.FieldInfo field = script.GetType().GetField(a[3]);
                    System.Reflection.PropertyInfo property = script.GetType().GetProperty(a[3]);
                    object value = Convert.ChangeType(string.Join(" ", a.Skip(4)), field != null ? field.FieldType : property.PropertyType, CultureInfo.InvariantCulture);
                    if (field != null) field.SetValue(script, value); else property.SetValue(script, value);
                    break;
                case "trigger":
                case "collide":
                    GameObject first = Find(a[1]), second = Find(a[2]);
                    // A trigger's phase defaults to Enter, and collide takes no phase. A false
                    // return from either raise prints the note.
                    if (!(a[0] == "trigger" ? EngineHost.RaiseTrigger(first, second, a.Length > 3 ? a[3] : "Enter") : EngineHost.RaiseCollision(first, second)))
                        Console.WriteLine("nothing raised: a collider is off");
                    break;
                // Any value other than "1" releases the key.
                case "key": Input.SetKey(a[1], a[2] == "1"); break;
                case "mouse":
                    Input.mousePosition = new Vector3(Float(a[1]), Float(a[2]), 0f);
                    // Only button 0 is driven, and the pointer moves before the press or release
                    // is set.
                    Input.SetMouseButton(0, a[3] == "1");
                    break;
                case "tilt": Input.acceleration = new Vector3(Float(a[1]), Float(a[2]), Float(a[3])); break;
                case "pause": EngineHost.SendToAll("OnApplicationPause", true); break;
                case "resume": EngineHost.SendToAll("OnApplicationPause", false); break;
                case "show":
                    // With a path, the rest of the line is rejoined so names with spaces work.
                    // Without one, every object active in the hierarchy is listed by its path.
                    if (a.Length > 1) Console.WriteLine(Describe(Find(string.Join(" ", a.Skip(1)))));
                    else foreach (GameObject go in EngineHost.AllGameObjects()) if (go.activeInHierarchy) Console.WriteLine(Path(go));
                    break;
                case "labels":
                    // Labels with null or empty text are skipped.
                    foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
                        if (!string.IsNullOrEmpty(label.text)) Console.WriteLine(Path(label.gameObject) + ": " + label.text);
                    break;
                case "quit":
                    // Saves the stored preferences before returning false, which tells the caller
                    // to stop.
                    PlayerPrefs.Save();
                    return false;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException || e is InvalidCastException || e is InvalidOperationException)
        {
            // Only these exception types are caught. Any other exception leaves Run and goes to
            // its caller.
            Console.WriteLine("? " + e.Message + "\n" + Help);
        }
        return true;
    }

    /// <summary>
    /// The invariant culture means "." is read as the decimal point on every locale.
    /// </summary>
    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// One line for an object: where it stands, what its renderer draws with (materials, [texture],
    /// colour and texture offset), its colliders ("(off)" when switched off), the clips of its
    /// sounds ("(playing)" while they play), and a terrain's lowest and highest height (0 to 1).
    public static string Describe(GameObject go)
    {
        Transform t = go.transform;
        string line = Path(go) + ": position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale;
        // An empty material slot shows as "none". Colour is printed to two decimals and texture
        // offset to three.
        if (go.renderer != null) line += " materials " + string.Join(",", go.renderer.sharedMaterials.Select(m => m == null ? "none" : m.name + (m.mainTexture != null ? " [" + m.mainTexture.name + "]" : "") +
            string.Format(CultureInfo.InvariantCulture, " color ({0:F2}, {1:F2}, {2:F2}, {3:F2}) offset ({4:F3}, {5:F3})", m.color.r, m.color.g, m.color.b, m.color.a, m.mainTextureOffset.x, m.mainTextureOffset.y)));
        // DefaultIfEmpty prints "none" when the object has no colliders.
        line += " colliders " + string.Join(",", go.GetComponents<Collider>().Select(c => c.GetType().Name + (c.enabled ? "" : " (off)")).DefaultIfEmpty("none"));
        AudioSource[] sounds = go.GetComponents<AudioSource>();
        if (sounds.Length > 0) line += " sounds " + string.Join(",", sounds.Select(s => (s.clip == null ? "none" : s.clip.name) + (s.isPlaying ? " (playing)" : "")));
        TerrainData data = go.GetComponent<Terrain>()?.terrainData;
        if (data == null) return line;
        // GetHeights returns the whole heightmap as a 2D array, which is flattened here to find
        // its lowest and highest values.
        float[] heights = data.GetHeights(0, 0, data.heightmapWidth, data.heightmapHeight).Cast<float>().ToArray();
        return line + string.Format(CultureInfo.InvariantCulture, " heights {0:F2} to {1:F2}", heights.Min(), heights.Max());
    }

    /// Finds an object by its path: an active one first, else one that is inactive; "PATH#N" is
    /// the N-th active object of that name or path (the third level in a list of clones).
    public static GameObject Find(string path)
    {
        // LastIndexOf means only the text after the last '#' is read as the count. A '#' at index
        // 0 is not taken as one.
        int hash = path.LastIndexOf('#');
        if (hash > 0)
        {
            string name = path.Substring(0, hash);
            // The count is 1-based. "Panel/Button#3" picks the third active object, in
            // AllGameObjects order, whose name equals or whose path ends with "Panel/Button". A
            // count past the matches makes ElementAt throw ArgumentOutOfRangeException, which Run
            // catches as an ArgumentException.
            return EngineHost.AllGameObjects().Where(g => g.activeInHierarchy && (g.name == name || Path(g).EndsWith(name)))
                .ElementAt(int.Parse(path.Substring(hash + 1)) - 1);
        }
        // GameObject.Find sees only active objects, so the fallback search through AllGameObjects
        // is what finds an inactive one, by full path or by plain name.
        GameObject go = GameObject.Find(path) ?? EngineHost.AllGameObjects().FirstOrDefault(g => Path(g) == path || g.name == path);
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    public static string Path(GameObject go)
    {
        // Builds the path by recursing up the parents, so a child B of root A gives "A/B".
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
