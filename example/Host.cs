/*
 * Drives a text-scripted session of the game. Start resets the engine, puts the application
 * folders under one data directory, builds the scene and steps two frames. Run then turns one
 * command line at a time into simulated input. Tap, press, drag, over and release set the shared
 * Input fields, queue handler calls on Engine.NextFrame and then step frames, so the handlers run
 * against the input state the command set up. The press target, the hovered list and one reused
 * PointerEventData carry over between commands. Dump writes the live hierarchy to the same writer
 * that receives the notices.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the scene, runs the frame loop and turns typed commands into taps,
/// pointer events, gestures and dumps.
/// </summary>
public class Host
{
    /// <summary>
    /// Receives everything Run writes: the "no active object", "no object" and "unknown command"
    /// notices, and every Dump line.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Target of the last press. Drag sends its events here and release clears it; while it is
    /// null, drag does nothing.
    /// </summary>
    GameObject pressed;
    /// <summary>
    /// One event object is shared by every simulated pointer event. Its position therefore
    /// accumulates across drag commands until the next press or tap resets it.
    /// </summary>
    readonly PointerEventData pointer = new PointerEventData(null);
    /// <summary>
    /// Objects the pointer is over. An over command removes every entry except its own target, and
    /// release empties the list after queuing their exits.
    /// </summary>
    readonly System.Collections.Generic.List<GameObject> hovered = new System.Collections.Generic.List<GameObject>();

    public Host(TextWriter output) { this.output = output; }

    /// <summary>Clears the engine, points the game's folders at dataDir and builds and starts the scene.</summary>
    public static Host Start(string dataDir, TextWriter output, bool firstFrames = true)
    {
        Engine.Reset();
        // Both folders sit under dataDir, so runs with different dataDir values keep separate
        // files. Both are created before the scene is built.
        Application.persistentDataPath = Path.Combine(dataDir, "persistent");
        Application.dataPath = Path.Combine(dataDir, "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.dataPath);
        Scene.Build();
        Engine.LoadScene();
        var host = new Host(output);
        // Passing false leaves the scene loaded but unstepped, so the caller decides when the
        // first frames run.
        if (firstFrames) host.Frames(2);
        return host;
    }

    /// <summary>
    /// Steps the engine n times; an n of zero or less steps nothing.
    /// </summary>
    public void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

    /// <summary>An object by path from a root; a segment #N is the N-th child.</summary>
    public static GameObject Resolve(string path)
    {
        // The first segment must match a root's name exactly. For example, "Canvas/UIGame/#2"
        // takes root Canvas, then its child UIGame, then that object's child at index 2.
        var parts = path.Split('/');
        var t = Engine.Roots.FirstOrDefault(r => r.name == parts[0])?.transform;
        foreach (var part in parts.Skip(1))
        {
            if (t == null) return null;
            // A #N that does not parse, or that is not below childCount, yields null. A name that
            // Find misses also yields null, and the next pass or the final ?. then returns null.
            t = part.StartsWith("#") ? (int.TryParse(part[1..], out var i) && i < t.childCount ? t.GetChild(i) : null) : t.Find(part);
        }
        return t?.gameObject;
    }

    GameObject Active(string path)
    {
        var go = Resolve(path);
        // An inactive object counts as missing. The command prints a notice and its caller breaks
        // before touching any input state.
        if (go != null && go.activeInHierarchy) return go;
        output.WriteLine("no active object " + path);
        return null;
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        // UI objects use their transform position directly as screen coordinates. World objects
        // are projected through the main camera, and only their x and y offset from the camera is
        // used.
        if (go.transform is RectTransform) return go.transform.position;
        var cam = Camera.main;
        // Pixels per world unit, because the screen height spans twice the orthographic size. With
        // Screen.height 1920 and size 5, ppu is 192, so an object 1 unit right of the camera lands
        // 192 pixels right of the screen centre.
        float ppu = Screen.height / (2 * cam.orthographicSize);
        var d = go.transform.position - cam.transform.position;
        return new Vector3(d.x * ppu + Screen.width / 2f, d.y * ppu + Screen.height / 2f, 0);
    }

    void PointerDown(GameObject go)
    {
        // Records the target, its screen point and the current frame as the down frame. It also
        // restarts the shared event at that point with zero delta, so a following drag accumulates
        // from the press.
        Input.PointerTarget = go;
        Input.mousePosition = ScreenPoint(go);
        Input.DownFrame = Time.frameCount;
        pointer.position = pointer.pressPosition = Input.mousePosition;
        pointer.delta = default;
    }

    static T Handler<T>(GameObject go) where T : class
    {
        // Checks go first and then each parent. It returns the first T whose object is active in
        // the hierarchy, or null when there is none, which callers skip with ?.
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<T>() != null && t.gameObject.activeInHierarchy) return t.GetComponent<T>();
        return null;
    }

    static void Click(GameObject go)
    {
        // The nearest active, enabled Button or Toggle decides the outcome. If that control is not
        // interactable, the click stops there and no parent control receives it.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var button = t.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled) { if (button.interactable) button.onClick.Invoke(); return; }
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null && toggle.isActiveAndEnabled) { if (toggle.interactable) toggle.isOn = !toggle.isOn; return; }
        }
    }

    /// <summary>Runs one command; false on quit.</summary>
    public bool Run(string line)
    {
        // Words are split on any run of spaces. A blank line, or one whose first word starts with
        // #, is skipped, and the loop keeps running.
        var args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0 || args[0].StartsWith("#")) return true;
        // Numbers parse with the invariant culture, so "0.5" reads the same on every locale. A
        // missing or malformed argument throws.
        float F(int i) => float.Parse(args[i], CultureInfo.InvariantCulture);
        // A path is the rest of the line (names may hold spaces); scroll's last word is its DY.
        string path = string.Join(" ", args.Skip(1).Take(args[0] == "scroll" ? args.Length - 2 : args.Length));
        GameObject go;
        switch (args[0])
        {
            // Tap runs one frame with the pointer down, then queues the click and runs three more
            // frames. It sends no pointer-down or pointer-up events and leaves pressed and hovered
            // unchanged.
            case "tap":
                if ((go = Active(path)) == null) break;
                PointerDown(go);
                Engine.Frame();
                Engine.NextFrame.Enqueue(() => Click(go));
                Frames(3);
                break;
            case "press":
                if ((go = Active(path)) == null) break;
                PointerDown(go);
                pressed = go;
                // The down event is queued before the two frames run. The press target is stored,
                // so later drag and release commands reach the same object.
                Engine.NextFrame.Enqueue(() => Handler<IPointerDownHandler>(go)?.OnPointerDown(pointer));
                Engine.Frame();
                Engine.Frame();
                break;
            case "drag":
                if (pressed == null) break;
                // DX and DY are pixels added to the running position. For example, a press at
                // (540, 960) followed by "drag 10 -5" twice leaves the position at (560, 950) with
                // a delta of (10, -5).
                pointer.delta = new Vector2(F(1), F(2));
                pointer.position += pointer.delta;
                Input.mousePosition = pointer.position;
                // Copied into the local variable so the queued call keeps this target even if a
                // later release clears pressed.
                go = pressed;
                Engine.NextFrame.Enqueue(() => Handler<IDragHandler>(go)?.OnDrag(pointer));
                Engine.Frame();
                break;
            case "over":
                if ((go = Active(path)) == null) break;
                // Exits are queued for every other hovered object. An enter is queued only when
                // the target was not already hovered, so repeating over on the same object queues
                // nothing new.
                Input.PointerTarget = go;
                // ToList takes a snapshot because the loop removes entries from hovered, and each
                // queued exit captures its own left.
                foreach (var left in hovered.Where(h => h != go).ToList())
                {
                    hovered.Remove(left);
                    Engine.NextFrame.Enqueue(() => Handler<IPointerExitHandler>(left)?.OnPointerExit(pointer));
                }
                if (!hovered.Contains(go))
                {
                    hovered.Add(go);
                    Engine.NextFrame.Enqueue(() => Handler<IPointerEnterHandler>(go)?.OnPointerEnter(pointer));
                }
                Engine.Frame();
                break;
            case "release":
                // Pressed and hovered are copied before they are cleared, so the queued call still
                // sends the up event and the exits even though the fields reset before the frames
                // run.
                var up = pressed;
                var over = hovered.ToList();
                Engine.NextFrame.Enqueue(() =>
                {
                    if (up != null) Handler<IPointerUpHandler>(up)?.OnPointerUp(pointer);
                    foreach (var h in over) Handler<IPointerExitHandler>(h)?.OnPointerExit(pointer);
                });
                pressed = null;
                hovered.Clear();
                Input.PointerTarget = null;
                Frames(2);
                break;
            case "pinch":
                // Pinch and twist take one number and pass it to EasyTouch, with no target object.
                EasyTouch.Pinch(F(1));
                Engine.Frame();
                break;
            case "twist":
                EasyTouch.Twist(F(1));
                Engine.Frame();
                break;
            case "scroll":
                if ((go = Active(path)) == null) break;
                // The target must carry a ScrollRect, and the last word is DY. For example,
                // "scroll Canvas/ItemScroll -40" scrolls that rect by -40.
                go.GetComponent<ScrollRect>().Scroll(F(args.Length - 1));
                Engine.Frame();
                break;
            case "frames":
                Frames(int.Parse(args[1]));
                break;
            case "wait":
                // Seconds become frames, rounded up. With a deltaTime of 0.25, "wait 1" runs 4
                // frames and "wait 1.1" runs 5.
                Frames((int)Math.Ceiling(F(1) / Time.deltaTime));
                break;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", true);
                Engine.Frame();
                break;
            case "dump":
                // With a path, the subtree is dumped even if it is inactive, because this uses
                // Resolve rather than Active. Without a path, every root is dumped from a copied
                // list.
                if (args.Length > 1)
                {
                    go = Resolve(path);
                    if (go == null) output.WriteLine("no object " + path);
                    else Dump(go.transform, 0);
                }
                else foreach (var root in Engine.Roots.ToList()) Dump(root.transform, 0);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command " + args[0]);
                break;
        }
        return true;
    }

    /// <summary>One object a line: active, position, sprite and colour, order, text, toggle,
    /// button, fill, tween direction; defaults are left out.</summary>
    public void Dump(Transform t, int depth)
    {
        // Indents two spaces per level and appends only values that differ from the defaults. A
        // RectTransform at (0, 0) with pivot (0.5, 0.5), scale 1 and no listed components prints
        // just its name.
        var s = new System.Text.StringBuilder(new string(' ', depth * 2) + t.name);
        // Uses activeSelf, so only the object actually switched off is tagged; its children print
        // without [off].
        if (!t.gameObject.activeSelf) s.Append(" [off]");
        if (t is RectTransform rt)
        {
            if (rt.anchoredPosition.x != 0 || rt.anchoredPosition.y != 0) s.Append(" pos=" + rt.anchoredPosition);
            if (rt.pivot.x != .5f || rt.pivot.y != .5f) s.Append(" pivot=" + rt.pivot);
        }
        else if (t.localPosition.x != 0 || t.localPosition.y != 0) s.Append(" pos=" + t.localPosition);
        if (t.localScale.x != 1 || t.localScale.y != 1) s.Append(" scale=" + t.localScale);
        // Only z rotation is printed, to at most two decimals.
        if (t.localEulerAngles.z != 0) s.Append(" rot=" + t.localEulerAngles.z.ToString("0.##"));
        // Each component adds at most one fragment. The last case catches any other disabled
        // Behaviour, so a disabled Image prints its image and fill case rather than "=disabled".
        foreach (var c in t.gameObject.GetComponents<Component>())
        {
            switch (c)
            {
                case SpriteRenderer r:
                    s.Append(" sprite=" + (r.sprite ? r.sprite.name : "-"));
                    if (r.color.r != 1 || r.color.g != 1 || r.color.b != 1 || r.color.a != 1) s.Append(" color=" + r.color);
                    if (r.sortingOrder != 0) s.Append(" order=" + r.sortingOrder);
                    if (r.sortingLayerName != "Default") s.Append(" layer=" + r.sortingLayerName);
                    break;
                case Image i:
                    if (i.sprite) s.Append(" image=" + i.sprite.name);
                    if (i.fillAmount != 1) s.Append(" fill=" + i.fillAmount.ToString("0.##"));
                    break;
                case Text x: s.Append(" text=\"" + x.text + "\""); break;
                case Toggle g: s.Append(g.isOn ? " on" : " off"); break;
                case Button b: if (!b.interactable) s.Append(" disabled"); break;
                case DG.Tweening.DOTweenAnimation a: s.Append(" tween=" + a.Direction); break;
                case UnityEngine.Rendering.SortingGroup sg: s.Append(" group=" + sg.sortingOrder); break;
                case Behaviour be when !be.enabled: s.Append(" " + be.GetType().Name + "=disabled"); break;
            }
        }
        output.WriteLine(s);
        // Children follow their parent in index order, recursing through the whole subtree.
        for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), depth + 1);
    }
}
