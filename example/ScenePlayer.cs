/*
 * Runs one scene of the game's scripts from the console. Main checks the scene name and Start
 * clears and builds the scene, then runs one frame. After that, each line read from standard input
 * runs as one command followed by one engine frame, until input ends. Build creates the scripts
 * named on the first line of the scene's table entry and fills their serialized fields. It then
 * applies the remaining lines to switch objects, resize lists, add components and wire events.
 * Resolve, Apply and Call look names up only in the scripts dictionary that Build fills. After
 * each frame, the GameManager's item box, up-screen and screen number are printed as one line
 * whenever they change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays Unity's part: builds a scene from the scene table as Unity's loader would, then plays it
/// from typed commands, one frame after each.
/// </summary>
public class ScenePlayer
{
    /// <summary>
    /// Instance fields of any visibility. Fill and Resolve add DeclaredOnly and walk the base types
    /// themselves, which is how private fields declared on a base class are reached.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Every type in the game's assembly. FindType looks names up here, and New builds nested
    /// serializable classes only if they are found here.
    /// </summary>
    static readonly Type[] gameTypes = typeof(GameManager).Assembly.GetTypes();
    /// <summary>
    /// Components deriving from any of these never count as scene scripts. A field of such a type
    /// always gets a fresh component that is neither registered nor filled.
    /// </summary>
    static readonly Type[] plugins =
    {
        typeof(UILabel), typeof(UIInput), typeof(UIBasicSprite), typeof(UITweener), typeof(WebViewObject),
        typeof(UniWebView)
    };

    /// <summary>
    /// The scene table: each scene's scripts on its first line, then `path off|on`, `path size N`,
    /// `path + Component` and `path -> Script.Method` lines. A path begins with a script's type name.
    /// </summary>
    public static readonly Dictionary<string, string> Scenes = new Dictionary<string, string>
    {
        ["Title"] = @"Name_KeyBoard OsusumePack TapEffect
OsusumePack.sprite + Collider2D",
        ["Stage00"] = "Manager00",
        ["Stage01"] = @"Manager01
Manager01.st01.tsuta2 off
Manager01.st01up.drawer off
Manager01.st01up.keykira off
InputSt01.btns off
InputSt01.okevent -> Manager01.InputAfter",
        ["Stage02"] = @"Manager02 InputSt02
Manager02.st02up.shoeopen off
Manager02.st02up.deskdrawer off
Manager02.st02col.keycol off
InputSt02.okevent -> Manager02.InputAfter",
        ["Stage03"] = @"Manager03
Manager03.st03up.dressermid off
Manager03.st03up.midbookopen off
Manager03.st03up.barcordafter off
Manager03.st03up.batopen off
Manager03.st03up.regilight off
Manager03.st03up.regiopen off
InputSt03.btns size 15
InputSt03.btns off
InputSt03.okevent -> Manager03.RegiInputOk",
        ["Stage04"] = @"Manager04 PrintLeftInput PrintRightInput AbacusMove
Manager04.st04up.protractoruse off
Manager04.st04up.printans off
Manager04.st04up.regifuta off
Manager04.st04up.pandabat off
PrintRightInput.marus off
AbacusMove.rod1 off
AbacusMove.rod2 off
AbacusMove.rod3 off
AbacusMove.rod1[0] on
AbacusMove.rod2[0] on
AbacusMove.rod3[0] on
PrintLeftInput.okevent -> Manager04.LeftOk
PrintRightInput.okevent -> Manager04.RightOk",
        ["Stage05"] = @"Manager05 InputSt05
Manager05.st05up.bedlight off
Manager05.st05up.footprint off
Manager05.st05up.shelfdoor off
Manager05.st05up.lighton off
InputSt05.okevent -> Manager05.InputOk
Manager05.st05up.clockred.onFinished -> Manager05.ClockTweenEnd
Manager05.st05up.clockblue.onFinished -> Manager05.ClockTweenEnd",
        ["Stage06"] = @"Manager06 InputSt06 Gimmic_Keyboard Scr01Shelf
InputSt06.btns off
Scr01Shelf.topopen off
Scr01Shelf.btmopen off",
        ["Stage07"] = @"Manager07 LoftShelf
Manager07.keyinput + Gimmic_Keyboard_St07
St07Recollect.recollectbase + TweenAlpha
St07Recollect.reclabels size 11
Manager07.st07.carpetopen off
Manager07.st07up.carpetunder off
Manager07.st07up.carpetinbox off
Manager07.st07up.noteschedule off
Manager07.st07up.scr01shelfhandle off
Manager07.st07up.scr01shelfopen off
Manager07.st07up.inputtext off
Manager07.st07up.notescheduleback off
Manager07.keyinput off
Manager07.st07tween.rope.gameObject off
St07Recollect.recollectbase off
St07Recollect.recllecol off
LoftShelf.shelftopopen off
LoftShelf.shelfleftopen off
LoftShelf.shelfrightopen off
St07Recollect.finishevent -> Manager07.RecolleAfter
Gimmic_Keyboard_St07.clearA -> Manager07.BoxInputOk
Gimmic_Keyboard_St07.faild -> Manager07.BoxInputNg
Manager07.st07tween.rope.onFinished -> Manager07.RopeTweenFinish",
        ["NormalEnd"] = @"NormalEndManager
NormalEndManager.boynObj01 + TweenAlpha
NormalEndManager.girlnobj01 + TweenAlpha
NormalEndManager.boynobj02 + TweenAlpha
NormalEndManager.boynobj02 off
NormalEndManager.girlnobj02 off
NormalEndManager.neobj off
NormalEndManager.blackbackbtn off
NormalEndManager.result off",
        ["TrueEnd"] = @"TrueEndManager
TrueEndManager.boytObj01 + TweenAlpha
TrueEndManager.girltobj01 + TweenAlpha
TrueEndManager.boytobj02 + TweenAlpha
TrueEndManager.boytobj03 + TweenAlpha
TrueEndManager.result + TrueEnd
TrueEndManager.boytobj02 off
TrueEndManager.girltobj02 off
TrueEndManager.boytobj03 off
TrueEndManager.boytobj04 off
TrueEndManager.truemask off
TrueEndManager.result off
TrueEndManager.uiblocker off
TrueEnd.btn off",
        ["Result"] = @"Result
Result.cont + TweenAlpha
Result.cont + Collider2D",
    };

    /// <summary>
    /// The scene's scripts by type name, the first of each type; a script that a field made counts.
    /// </summary>
    readonly Dictionary<string, MonoBehaviour> scripts = new Dictionary<string, MonoBehaviour>();
    /// <summary>
    /// Events that New created and no "-&gt;" line has wired yet, each with the owner-and-path name
    /// it prints under once Build gives it a listener.
    /// </summary>
    readonly Dictionary<UnityEvent, string> unwired = new Dictionary<UnityEvent, string>();
    /// <summary>
    /// The last status line printed. Build resets it to null so the first frame of each scene
    /// prints its status, even when it matches the previous scene's.
    /// </summary>
    string status;

    /// <summary>
    /// Clearing PlayerPrefs keeps values saved by earlier runs from changing what a scene does. The
    /// same Build that Start calls is given to Engine as its SceneLoader.
    /// </summary>
    public ScenePlayer()
    {
        PlayerPrefs.DeleteAll();
        Engine.SceneLoader = Build;
    }

    public static int Main(string[] args)
    {
        // Exits with code 2 unless there is exactly one argument naming a key of Scenes; the usage
        // line lists the valid keys.
        if (args.Length != 1 || !Scenes.ContainsKey(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project example -- <Scene>, a scene of: " + string.Join(", ", Scenes.Keys));
            return 2;
        }
        ScenePlayer player = new ScenePlayer();
        player.Start(args[0]);
        string line;
        // Commands run until standard input ends, so a file of commands can be piped in and the
        // process exits after its last line.
        while ((line = Console.ReadLine()) != null)
        {
            player.Command(line);
        }
        WWW.Finish();
        return 0;
    }

    /// <summary>
    /// Loads the scene and runs its first frame.
    /// </summary>
    public void Start(string scene)
    {
        Engine.ClearScene(scene);
        Build(scene);
        // The opening frame runs before any command is read, and with status reset by Build it
        // prints the scene's first status line.
        Frame();
    }

    /// <summary>
    /// Returns the first registered script assignable to T, or null. Frame uses it to find the
    /// scene's GameManager, which may be a subclass such as Manager06.
    /// </summary>
    public T Script<T>() where T : MonoBehaviour => scripts.Values.OfType<T>().FirstOrDefault();

    void Build(string scene)
    {
        // Console output is swallowed while the scene is made, so prints from adding components or
        // setting fields do not appear. The finally block restores it even when a table line
        // throws.
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        try
        {
            // Build can run more than once per process, so everything left from the previous scene
            // is cleared first.
            scripts.Clear();
            unwired.Clear();
            status = null;
            // Trim strips any carriage return left at line ends, so verbs such as off compare
            // exactly in Apply.
            string[] lines = Scenes[scene].Split('\n').Select(l => l.Trim()).ToArray();
            // Each name on the first line gets its own GameObject named after it, and FindType
            // throws for an unknown name. Filling waits until every first-line script is
            // registered. That way a field typed as another first-line script, say an InputSt02
            // field of Manager02, receives that script instead of a new copy.
            List<MonoBehaviour> made = lines[0].Split(' ').Select(name => (MonoBehaviour)Add(new GameObject(name), FindType(name), false)).ToList();
            made.ForEach(Fill);
            IEnumerable<string> table = lines.Skip(1);
            // Only when the first script is a GameManager, five of its base paths are prepended as
            // off lines, e.g. "Manager06.ui.tool.action.obj off". Because they come first, a later
            // table line on the same path can still switch one back on.
            if (made[0] is GameManager)
            {
                table = new[] { "ui.tool.action.obj", "ui.tool.move.obj", "ui.tool.move.btn_center", "up_screen.blocker", "screen.blocker" }
                    .Select(path => made[0].GetType().Name + "." + path + " off").Concat(table);
            }
            // Lines apply in order and a later one wins. In Stage04, for example, the rod lists
            // are switched off and then each list's item 0 is switched on again.
            foreach (string line in table)
            {
                Apply(line.Split(' '));
            }
            // An event still unwired after the whole table prints "event" and its name, such as
            // "event Owner.field", whenever it is invoked.
            foreach (KeyValuePair<UnityEvent, string> e in unwired)
            {
                e.Key.AddListener(() => Console.WriteLine("event " + e.Value));
            }
        }
        finally
        {
            Console.SetOut(output);
        }
    }

    //----------Filling the serialized fields, as Unity's loader does----------
    static bool IsScript(Type type) =>
        type.IsSubclassOf(typeof(MonoBehaviour)) && type.Namespace == null && !plugins.Any(p => p.IsAssignableFrom(type));

    /// <summary>
    /// Adds the component; a script is registered in the scene and, with fill, filled.
    /// </summary>
    Component Add(GameObject obj, Type type, bool fill = true)
    {
        Component component = obj.AddComponent(type);
        // Only game scripts are registered, and TryAdd keeps the first of each type name. A second
        // component of the same script type is still filled, but paths and commands cannot name
        // it.
        if (component is MonoBehaviour mb && IsScript(type))
        {
            scripts.TryAdd(type.Name, mb);
            // Build passes false so that it can register all first-line scripts before any of them
            // is filled.
            if (fill)
            {
                Fill(mb);
            }
        }
        return component;
    }

    /// <summary>
    /// The owner prefix is the type name plus a dot and the path starts empty. A field okevent of
    /// InputSt01 thus makes an event named "InputSt01.okevent", and a GameObject field st01up makes
    /// an object named "st01up".
    /// </summary>
    void Fill(MonoBehaviour script) => Fill(script, script.GetType().Name + ".", string.Empty);

    /// <summary>
    /// Gives every serialized field that is null or an empty list a value; path names the made
    /// objects, and owner + path names the events.
    /// </summary>
    void Fill(object target, string owner, string path)
    {
        // Fields are read level by level with DeclaredOnly, from the runtime type up to but not
        // including MonoBehaviour, because GetFields on a derived type omits its bases' private
        // fields. A plain serializable class stops at object.
        for (Type t = target.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
            {
                // Count 10 is the length given to new arrays and lists of Unity objects. A null
                // result from New leaves the field as it is.
                if (Serialized(f) && New(f.FieldType, owner, path + f.Name, f.GetValue(target), 10) is object value)
                {
                    f.SetValue(target, value);
                }
            }
        }
    }

    /// <summary>
    /// Public or [SerializeField] fields qualify, minus readonly, [NonSerialized] and
    /// delegate-typed ones. The set command uses the same test.
    /// </summary>
    static bool Serialized(FieldInfo f) =>
        (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
        && !typeof(Delegate).IsAssignableFrom(f.FieldType);

    /// <summary>
    /// The value that Unity's loader would give a field, or null where it keeps the one it has.
    /// </summary>
    object New(Type type, string owner, string path, object current, int count, bool isitem = false)
    {
        // Any existing value is kept except a list with no items. A non-null string or a boxed
        // number is kept, while a null field or an empty List is built anew, so value-type fields
        // always keep what they have.
        if (current != null && (current as IList)?.Count != 0)
        {
            return null;
        }
        if (type == typeof(GameObject))
        {
            // A GameObject is named by its field path, e.g. "ui.tool.action.obj" for GameManager's
            // action tool object.
            return new GameObject(path);
        }
        if (type == typeof(UnityEvent))
        {
            UnityEvent e = new UnityEvent();
            // Each new event starts unwired under its full name; a matching "->" line in Apply
            // later removes it.
            unwired[e] = owner + path;
            return e;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A game-script field outside a list takes the first registered script it is an
            // instance of, so a GameManager-typed field gets the stage's manager. List items and
            // all other components get a new GameObject named by the path, and Add registers and
            // fills any new script there.
            MonoBehaviour existing = IsScript(type) && !isitem ? scripts.Values.FirstOrDefault(type.IsInstanceOfType) : null;
            if (existing != null)
            {
                return existing;
            }
            return Add(new GameObject(path), type);
        }
        // Arrays and List<T> yield their element type; any other type, including other generic
        // collections, yields null here.
        Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        if (element != null)
        {
            // Only lists of Unity objects get count items. A List<string> such as item_state
            // becomes empty, which the status line shows as "-".
            int n = typeof(UnityEngine.Object).IsAssignableFrom(element) ? count : 0;
            IList list = type.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < n; i++)
            {
                // Sprites are created directly and named by index, e.g. "sprite[0]" to "sprite[9]"
                // for SpriteController's list at the default count. Other items go back through
                // New with no current value and isitem set, so each component item gets its own
                // object.
                object item = element == typeof(Sprite) ? new Sprite { name = path + "[" + i + "]" } : New(element, owner, path + "[" + i + "]", null, count, true);
                if (type.IsArray)
                {
                    list[i] = item;
                }
                else
                {
                    list.Add(item);
                }
            }
            return list;
        }
        // Nested [Serializable] game classes, such as GameManager.UIObj, are created and filled
        // recursively, with a dot appended so names chain, as in "ui.tool.move.btn_center".
        // Structs and classes from other assemblies are left as they are.
        if (type.IsClass && gameTypes.Contains(type) && type.IsDefined(typeof(SerializableAttribute)))
        {
            object made = Activator.CreateInstance(type);
            Fill(made, owner, path + ".");
            return made;
        }
        return null;
    }

    //----------The scene table----------
    void Apply(string[] w)
    {
        // w[0] is the path, w[1] the verb and w[2] its operand. Resolve also reports the object
        // and field last read, which "size" needs in order to write back.
        object target = Resolve(w[0], out object holder, out FieldInfo field);
        switch (w[1])
        {
            case "off":
            case "on":
                Switch(target, w[1] == "on");
                break;
            case "size":
                // The list is always rebuilt, since New gets a null current value. "InputSt03.btns
                // size 15" gives owner "InputSt03." and 15 items named "btns[0]" to "btns[14]",
                // which the following off line then switches off.
                field.SetValue(holder, New(field.FieldType, w[0].Split('.')[0] + ".", w[0].Substring(w[0].IndexOf('.') + 1), null, int.Parse(w[2])));
                break;
            case "+":
                // The new component goes on the target GameObject, or on the target component's
                // GameObject, and is filled. A script added this way is registered, so
                // "Manager07.keyinput + Gimmic_Keyboard_St07" must precede the lines starting with
                // Gimmic_Keyboard_St07.
                Add(target as GameObject ?? ((Component)target).gameObject, FindType(w[2]));
                break;
            case "->":
                string[] call = w[2].Split('.');
                UnityEvent e = (UnityEvent)target;
                // The method is bound by name on the registered script and must take nothing and
                // return void, as UnityAction does, or CreateDelegate throws.
                e.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), scripts[call[0]], call[1]));
                // Events not made by New, such as a tweener's onFinished, were never in unwired,
                // so for them Remove does nothing.
                unwired.Remove(e);
                break;
        }
    }

    static void Switch(object target, bool on)
    {
        // Lists recurse item by item, so one off line reaches every element; any other type is
        // ignored silently.
        switch (target)
        {
            case GameObject obj:
                obj.SetActive(on);
                break;
            case Behaviour behaviour:
                behaviour.enabled = on;
                break;
            case IList list:
                foreach (object item in list)
                {
                    Switch(item, on);
                }
                break;
        }
    }

    /// <summary>
    /// GetTypes includes nested types, the first match by simple name wins, and a missing name
    /// throws.
    /// </summary>
    static Type FindType(string name) =>
        gameTypes.FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no type " + name);

    /// <summary>
    /// Follows a path such as "Manager01.st01up.drawer" or "AbacusMove.rod1[0]" through fields (or
    /// properties) and list indexes; holder and field name the last field on the way.
    /// </summary>
    object Resolve(string path, out object holder, out FieldInfo field)
    {
        string[] parts = path.Split('.');
        if (!scripts.TryGetValue(parts[0], out MonoBehaviour script))
        {
            throw new ArgumentException("no script " + parts[0] + " in this scene");
        }
        // A path holding only a script name returns that script, with holder and field left null.
        object value = script;
        holder = null;
        field = null;
        foreach (string part in parts.Skip(1))
        {
            // Only the text before "[" names the member. One index after it is applied to the
            // value read, so "AbacusMove.rod1[0]" reads rod1 and then its item 0.
            string name = part.Split('[')[0];
            holder = value;
            field = null;
            for (Type t = value.GetType(); field == null && t != null; t = t.BaseType)
            {
                field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
            }
            // A public property is tried only when no field matches, so
            // "Manager07.st07tween.rope.gameObject" reads Component.gameObject and leaves field
            // null.
            PropertyInfo property = field == null ? value.GetType().GetProperty(name) : null;
            if (field == null && property == null)
            {
                throw new ArgumentException("no " + name + " in " + path);
            }
            value = field != null ? field.GetValue(value) : property.GetValue(value);
            if (part.Contains('['))
            {
                value = ((IList)value)[int.Parse(part.Split('[', ']')[1])];
            }
        }
        return value;
    }

    //----------Commands----------
    /// <summary>
    /// Runs one typed command, then a frame. A mistyped command or name says what is wrong.
    /// </summary>
    public void Command(string line)
    {
        // Only the first space splits, so the rest of the line stays whole for set and Call.
        string[] w = line.Split(' ', 2);
        string rest = w.Length > 1 ? w[1] : null;
        try
        {
            switch (w[0])
            {
                case "wait":
                    // This loop runs one frame fewer than seconds / Engine.FrameTime, rounded,
                    // because the frame at the end of Command completes the total. A wait under
                    // half a frame runs only that final frame.
                    for (int i = 1; i < Math.Round(float.Parse(rest) / Engine.FrameTime); i++)
                    {
                        Frame();
                    }
                    break;
                case "set":
                    string[] set = rest.Split(' ', 2);
                    // The path must end on a serialized field, and missing value text becomes the
                    // empty string. "set Manager06.screen.now 3" writes 3 into the screen number.
                    Resolve(set[0], out object holder, out FieldInfo field);
                    if (!Serialized(field))
                    {
                        throw new ArgumentException(set[0] + " is not a serialized value");
                    }
                    field.SetValue(holder, Convert(set.Length > 1 ? set[1] : string.Empty, field.FieldType));
                    break;
                case "mouse":
                    string[] m = rest.Split(' ');
                    // "mouse down 120 80" sets the position and then calls Input.Press(true).
                    // "move" only sets the position, and any other word passes false.
                    Input.mousePosition = new Vector3(float.Parse(m[1]), float.Parse(m[2]));
                    if (m[0] != "move")
                    {
                        Input.Press(m[0] == "down");
                    }
                    break;
                default:
                    Call(w[0], rest);
                    break;
            }
        }
        catch (Exception e)
        {
            // A bad command prints "? " with the line and the exception message, and the frame
            // below still runs.
            Console.WriteLine("? " + line + ": " + e.Message);
        }
        Frame();
    }

    void Frame()
    {
        Engine.Frame();
        // A scene without a GameManager script prints no status line.
        GameManager manager = Script<GameManager>();
        if (manager != null)
        {
            // For example "[items: 0 a, 1 b_u | up: - | screen: 2]": each slot index with its
            // name, "_u" marking the selected item.
            string now = "[items: " + (manager.item.item_state.Count == 0 ? "-" : string.Join(", ", manager.item.item_state.Select((name, i) => i + " " + name)))
                + " | up: " + (manager.up_screen.isUp ? manager.up_screen.now : "-") + " | screen: " + manager.screen.now + "]";
            if (now != status)
            {
                Console.WriteLine(now);
                status = now;
            }
        }
    }

    /// <summary>
    /// Calls a public method of the scene's script of that type, as a tapped button would. One
    /// parameter takes the rest of the line; more take its words.
    /// </summary>
    void Call(string target, string arg)
    {
        int dot = target.IndexOf('.');
        if (dot < 0)
        {
            throw new ArgumentException("commands: <Script>.<Method> [arg], wait <seconds>, set <path> <value>, mouse down|move|up <x> <y>");
        }
        if (!scripts.TryGetValue(target.Substring(0, dot), out MonoBehaviour script))
        {
            throw new ArgumentException("no script " + target.Substring(0, dot) + " in this scene");
        }
        // GetMethods returns public instance and static methods, inherited ones included, so base
        // GameManager methods such as TextShow are callable. With overloads, the first one
        // returned is taken.
        MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == target.Substring(dot + 1))
            ?? throw new ArgumentException("no public method " + target.Substring(dot + 1) + " in " + script.GetType().Name);
        ParameterInfo[] ps = method.GetParameters();
        // With one parameter, the whole rest of the line is its text, spaces included. With more,
        // words fill parameters in order, extra words are ignored and missing ones take defaults,
        // so "Manager06.TextShow s 2" calls TextShow("s", 2, false).
        string[] words = arg == null ? new string[0] : ps.Length == 1 ? new[] { arg } : arg.Split(' ');
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            args[i] = i < words.Length ? Convert(words[i], ps[i].ParameterType)
                : ps[i].HasDefaultValue ? ps[i].DefaultValue
                : throw new ArgumentException(target + " takes " + ps.Length + " argument(s)");
        }
        object result = Engine.Guard(() => method.Invoke(script, args));
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(target + " returns " + result);
        }
    }

    /// <summary>
    /// A typed value as the field or parameter takes it: a string, a number, a bool, or a
    /// comma-separated array.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type.IsArray)
        {
            // Empty text gives an empty array rather than one empty element. For int[], "1,2,3"
            // converts each part on its own, giving {1, 2, 3}.
            string[] items = text.Length == 0 ? new string[0] : text.Split(',');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(Convert(items[i], type.GetElementType()), i);
            }
            return array;
        }
        // Strings pass through unchanged. Other types go through Convert.ChangeType, which throws
        // for text it cannot parse, and Command then reports the error.
        return type == typeof(string) ? text : System.Convert.ChangeType(text, type);
    }
}
