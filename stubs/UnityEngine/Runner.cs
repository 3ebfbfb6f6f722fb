// Engine stand-in (not Unity): the player loop a person or a test drives - load a scene, run frames, look at the tree, click, type, press back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Does the Unity player's part: loads the first scene and runs frames at a fixed step; reads the commands of a person at the
    /// screen (frames N, scenes, tree [PATH], click PATH, press PATH N, type PATH TEXT, back, quit). The Player program and the tests drive it.
    /// </summary>
    public partial class Runner
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>A fresh player: every object and scene of an earlier run is gone; dataDir (if given) is Application.persistentDataPath.</summary>
        public Runner(string dataDir = null, IList<string> buildScenes = null)
        {
            Engine.Reset();
            if (dataDir != null) Application.persistentDataPath = System.IO.Path.GetFullPath(dataDir);
            if (buildScenes != null) SceneManager.buildScenes = buildScenes;
        }

        /// <summary>How many scenes have loaded since this runner started (the first one included).</summary>
        public int LoadedSceneCount { get { return SceneManager.s_loadCount; } }
        public bool QuitRequested { get { return Application.quitRequested; } }

        /// <summary>Loads the scene as the player loads its first scene (single mode, at once).</summary>
        public Scene Load(string sceneName)
        {
            return SceneManager.LoadSceneNow(sceneName, LoadSceneMode.Single);
        }

        public void RunFrames(int count) { for (int i = 0; i < count && !Application.quitRequested; i++) Engine.RunFrame(FrameTime); }

        /// <summary>Runs frames until the condition holds (checked before each frame); false if maxFrames ran out first.</summary>
        public bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (Application.quitRequested) return false;
                Engine.RunFrame(FrameTime);
            }
            return condition();
        }

        /// <summary>The loaded scenes with their root objects and components.</summary>
        public string Scenes()
        {
            var sb = new StringBuilder();
            var active = SceneManager.GetActiveScene();
            var all = Engine.AllGameObjects().Where(g => g.transform.parent == null).GroupBy(g => g.m_scene.m_handle);
            foreach (var grp in all.OrderBy(g => g.Key))
            {
                var sc = new Scene(grp.Key);
                sb.Append(sc.IsValid() ? sc.name : "(no scene)");
                if (sc.IsValid() && sc.buildIndex >= 0) sb.Append(" #" + sc.buildIndex);
                if (sc == active) sb.Append(" (active)");
                sb.AppendLine();
                foreach (var go in grp) sb.AppendLine("  " + Describe(go));
            }
            return sb.ToString();
        }

        static string Describe(GameObject go)
        {
            var comps = go.m_components.Where(c => Object.IsAlive(c) && !(c is Transform)).Select(c => c.GetType().Name);
            string s = go.name + (go.activeSelf ? "" : " (inactive)");
            string list = string.Join(", ", comps);
            if (list.Length > 0) s += " [" + list + "]";
            var text = go.GetComponentNoPlaceholder(typeof(Text)) as Text;
            if (text != null && text.isActiveAndEnabled && text.text.Length > 0) s += " \"" + text.text.Replace("\n", "\\n") + "\"";
            var input = go.GetComponentNoPlaceholder(typeof(InputField)) as InputField;
            if (input != null) s += " input=\"" + input.text + "\"";
            var toggle = go.GetComponentNoPlaceholder(typeof(Toggle)) as Toggle;
            if (toggle != null) s += toggle.isOn ? " on" : " off";
            return s;
        }

        /// <summary>The GameObjects under PATH (all scenes when empty) with their components and active Text contents; inactive branches are shown closed.</summary>
        public string Tree(string path = null)
        {
            var sb = new StringBuilder();
            IEnumerable<GameObject> roots;
            if (string.IsNullOrEmpty(path)) roots = Engine.AllGameObjects().Where(g => g.transform.parent == null);
            else
            {
                var go = Find(path);
                if (go == null) return "not found: " + path + "\n";
                roots = new[] { go };
            }
            foreach (var r in roots) Tree(r, 0, sb);
            return sb.ToString();
        }
        static void Tree(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).AppendLine(Segment(go) + Describe(go).Substring(go.name.Length));
            if (!go.activeSelf) return;
            foreach (var child in go.transform.m_children.ToArray()) if (Object.IsAlive(child)) Tree(child.gameObject, depth + 1, sb);
        }

        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent) parts.Add(Segment(t.gameObject));
            parts.Reverse();
            return string.Join("/", parts);
        }

        /// <summary>The object's name, with [N] when siblings share it: the N-th of them (from 1).</summary>
        static string Segment(GameObject go)
        {
            var siblings = go.transform.parent != null ? go.transform.parent.m_children.Where(Object.IsAlive).Select(t => t.gameObject)
                : Engine.AllGameObjects().Where(g => g.transform.parent == null);
            var same = siblings.Where(g => g.name == go.name).ToList();
            return same.Count > 1 ? go.name + "[" + (same.IndexOf(go) + 1) + "]" : go.name;
        }

        /// <summary>Whether the object's path ends with the segments of PATH; a segment NAME[N] is the N-th of the siblings named NAME.</summary>
        static bool PathEndsWith(GameObject go, string[] segments)
        {
            Transform t = go.transform;
            for (int i = segments.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null) return false;
                string seg = segments[i];
                if (seg == t.name) continue;
                if (!seg.EndsWith("]") || !seg.StartsWith(t.name + "[") || Segment(t.gameObject) != seg) return false;
            }
            return true;
        }

        /// <summary>A GameObject by its hierarchy path (from a root, or the end of a path) or by its name (a placeholder carries its field's name); active ones first.</summary>
        public GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Trim().Trim('/');
            string[] segments = path.Split('/');
            var matches = Engine.AllGameObjects().Where(g => PathEndsWith(g, segments)).ToList();
            if (matches.Count == 0) return null;
            return matches.OrderBy(g => g.activeInHierarchy ? 0 : 1).ThenBy(g => PathOf(g).Length).First();
        }

        /// <summary>The first component of type T on PATH or under it (null when none).</summary>
        public T Get<T>(string path) where T : Component
        {
            var go = Find(path);
            if (go == null) return null;
            return (T)go.GetComponentNoPlaceholder(typeof(T)) ?? go.GetComponentsInChildren<T>(true).FirstOrDefault();
        }

        /// <summary>What the Text on PATH (or the first active one under it) shows; null when there is none.</summary>
        public string TextOf(string path)
        {
            var go = Find(path);
            if (go == null) return null;
            var t = go.GetComponentNoPlaceholder(typeof(Text)) as Text ?? go.GetComponentsInChildren<Text>().FirstOrDefault();
            return t != null ? t.text : null;
        }

        static GameObject FindHandler(GameObject go)
        {
            if (!go.activeInHierarchy) return null;
            foreach (var c in go.m_components)
                if (Object.IsAlive(c) && (c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler) && (!(c is Behaviour b) || b.enabled)) return go;
            foreach (var child in go.transform.m_children.ToArray())
                if (Object.IsAlive(child)) { var h = FindHandler(child.gameObject); if (h != null) return h; }
            return null;
        }

        /// <summary>A tap on PATH: pointer down, up and click go to the Button, Toggle or pointer handler under it (or above it).</summary>
        public string Click(string path)
        {
            var go = Find(path);
            if (go == null) return "not found: " + path;
            return Click(go);
        }

        /// <summary>A tap on the GameObject (one of several under the same path); a finger held heldFrames frames between press and lift.</summary>
        public string Click(GameObject go, int heldFrames = 0)
        {
            if (!go.activeInHierarchy) return "inactive: " + PathOf(go);
            // a button the game has locked (turned off or not interactable) takes no tap
            if (go.GetComponentNoPlaceholder(typeof(Selectable)) is Selectable locked && !(locked.enabled && locked.IsInteractable())) return "not interactable: " + PathOf(go);
            var target = FindHandler(go) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) ?? ExecuteEvents.GetEventHandler<IPointerDownHandler>(go);
            if (target == null) return Unwired("nothing to click under ", go);
            var sel = target.GetComponentNoPlaceholder(typeof(Selectable)) as Selectable;
            if (sel != null && !sel.IsInteractable()) return "not interactable: " + PathOf(target);
            // a button that nothing is wired to, with no other handler beside it, does nothing
            if (target.m_components.All(c => !Object.IsAlive(c) || !(c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler) || (c is Button b && b.onClick.listenerCount == 0)))
                return Unwired("nothing wired to ", target);
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1, eligibleForClick = true, pointerPress = target, rawPointerPress = target, pointerEnter = target, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
            // the finger stays where it pressed while it is held
            Input.mousePosition = data.position;
            RunFrames(heldFrames);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
            ExecuteEvents.Execute(target, data, ExecuteEvents.pointerExitHandler);
            return "clicked " + PathOf(target);
        }

        /// <summary>What a tap that does nothing answers: the public handlers of the game's components at and above the object
        /// (what the METHOD form calls).</summary>
        static string Unwired(string answer, GameObject go)
        {
            var handlers = new List<string>();
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.m_components.Where(c => Object.IsAlive(c) && c is MonoBehaviour))
                    foreach (var m in c.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                        if (m.DeclaringType.Assembly == c.GetType().Assembly && m.DeclaringType.Assembly != typeof(Runner).Assembly && m.ReturnType == typeof(void) && !m.IsSpecialName
                            && m.GetParameters().Length <= 1 && System.Text.RegularExpressions.Regex.IsMatch(m.Name, "^(On|Click|Push|Tap)|Click|Button|Btn")
                            && !System.Text.RegularExpressions.Regex.IsMatch(m.Name, "^On(Enable|Disable|Destroy|Validate|Application|Pointer|Drag|BeginDrag|EndDrag|Drop|Trigger|Collision|Scroll|Select|Deselect|Submit|Cancel|Move)"))
                            handlers.Add(c.GetType().Name + "." + m.Name + "(" + string.Join(", ", m.GetParameters().Select(p => p.ParameterType.Name)) + ")");
            return answer + PathOf(go) + (handlers.Count == 0 ? "; no public handler at or above it"
                : "; the public handlers at and above it (click PATH METHOD [ARGUMENT]): " + string.Join(", ", handlers.Distinct()));
        }

        /// <summary>A tap on a button whose onClick the scene file wires to METHOD (no file here holds that wiring): the
        /// public METHOD of the game's component at PATH or above it is called, as the wired listener would be, with the
        /// argument the file passes (a number or a word) when there is one.</summary>
        public string Click(string path, string method, string argument = null)
        {
            var go = Find(path);
            if (go == null) return "not found: " + path;
            if (!go.activeInHierarchy) return "inactive: " + PathOf(go);
            // a button the game has turned off (a locked one) takes no tap
            if (go.GetComponentNoPlaceholder(typeof(Selectable)) is Selectable button && !(button.enabled && button.IsInteractable()))
                return "not interactable: " + PathOf(go);
            // a toggle wired to METHOD: the tap switches it, then its listener hears of it (the one the start wires, with the switch)
            if (go.GetComponentNoPlaceholder(typeof(Toggle)) is Toggle toggle && Click(go) is string tapped && toggle.onValueChanged.m_persistent.Exists(call => call.method == method))
                return tapped;
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.m_components.ToArray())
                {
                    var m = !Object.IsAlive(c) || !(c is MonoBehaviour) ? null : argument == null ? c.GetType().GetMethod(method, System.Type.EmptyTypes)
                        : c.GetType().GetMethods().FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == 1);
                    if (m == null) continue;
                    object[] args = argument == null ? null : new[] { ArgumentOf(m.GetParameters()[0].ParameterType, argument) };
                    try { m.Invoke(c, args); }
                    catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, c); }
                    return "clicked " + PathOf(go) + " (" + c.GetType().Name + "." + method + ")";
                }
            return "no " + method + " at or above " + PathOf(go);
        }

        static object ArgumentOf(System.Type type, string argument)
        {
            if (type.IsEnum) return System.Enum.Parse(type, argument);
            if (type == typeof(string)) return argument;
            return Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
        }

        /// <summary>A finger dragged from FROM onto TO and lifted there: FROM is pressed and dragged (begin, drag), the finger
        /// enters TO, drops on it and the drag of FROM ends, then it leaves TO, as the input module sends them.</summary>
        public string Drag(string from, string to)
        {
            GameObject source = Find(from), target = Find(to);
            if (source == null) return "not found: " + from;
            if (target == null) return "not found: " + to;
            return Drag(source, target);
        }
        public string Drag(GameObject source, GameObject target)
        {
            if (!source.activeInHierarchy) return "inactive: " + PathOf(source);
            var dragged = ExecuteEvents.GetEventHandler<IBeginDragHandler>(source);
            if (dragged == null) return "nothing to drag under " + PathOf(source);
            // over a scroll view (its ScrollRect takes the drag) the finger goes from where FROM shows to where TO shows
            bool scroll = dragged.GetComponentNoPlaceholder(typeof(ScrollRect)) != null;
            Vector2 from = scroll ? RectTransformUtility.WorldToScreenPoint(null, source.transform.position) : new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 to = scroll ? RectTransformUtility.WorldToScreenPoint(null, target.transform.position) : from;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerPress = dragged, rawPointerPress = dragged, pointerDrag = dragged, pointerEnter = source, position = from, pressPosition = from, dragging = true };
            data.pointerPressRaycast = data.pointerCurrentRaycast = new RaycastResult { gameObject = source };
            ExecuteEvents.ExecuteHierarchy(source, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
            data.pointerEnter = target;
            data.delta = to - from;
            data.position = to;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerExitHandler);
            return "dragged " + PathOf(dragged) + " onto " + PathOf(target);
        }

        /// <summary>Types TEXT into the InputField under PATH, as a person typing then leaving the field.</summary>
        public string Type(string path, string text)
        {
            var go = Find(path);
            if (go == null) return "not found: " + path;
            var field = go.GetComponentNoPlaceholder(typeof(InputField)) as InputField ?? go.GetComponentsInChildren<InputField>().FirstOrDefault();
            if (field == null) return "no input field under " + PathOf(go);
            if (!field.IsInteractable() || field.readOnly) return "not editable: " + PathOf(field.gameObject);
            field.TypeText(text);
            return "typed into " + PathOf(field.gameObject) + ": \"" + field.text + "\"";
        }

        /// <summary>The Android back key: Escape is down during the next frame, which runs.</summary>
        public string Back()
        {
            Input.QueueKeyPress(KeyCode.Escape);
            RunFrames(1);
            return "back";
        }

        /// <summary>A finger put on PATH where the scene's camera shows it, swept by DX, DY screen pixels over three frames (a tenth of a
        /// second) and lifted, as Input reports a flick (Mouse0 held, mousePosition moving).</summary>
        public string Flick(string path, float dx, float dy)
        {
            var go = Find(path);
            if (go == null) return "not found: " + path;
            var camera = go.transform.root.GetComponentsInChildren<Camera>().FirstOrDefault(c => c.isActiveAndEnabled) ?? Camera.main;
            Vector3 from = camera.WorldToScreenPoint(go.transform.position);
            from.z = 0;
            Input.mousePosition = from;
            Input.HoldKey(KeyCode.Mouse0, true);
            RunFrames(2);
            for (int i = 1; i <= 3; i++) { Input.mousePosition = from + new Vector3(dx * i / 3, dy * i / 3, 0); RunFrames(1); }
            Input.HoldKey(KeyCode.Mouse0, false);
            RunFrames(1);
            return "flicked " + PathOf(go) + " from (" + from.x + ", " + from.y + ") as " + PathOf(camera.gameObject) + " shows it, by (" + dx + ", " + dy + ")";
        }

        /// <summary>The physics' part, which no simulation here gives: the body at BODY meets the collider at WHAT (or under it) in
        /// the next frame. Both get OnTriggerEnter if it is a trigger, else OnCollisionEnter, and that frame's sweeps (SphereCastAll,
        /// RaycastAll) whose layers hold the collider find it; the game's own code judges the contact.</summary>
        public string Contact(string body, string what)
        {
            GameObject moving = Find(body), met = Find(what);
            if (moving == null) return "not found: " + body;
            if (met == null) return "not found: " + what;
            var collider = met.GetComponentNoPlaceholder(typeof(Collider)) as Collider ?? met.GetComponentsInChildren<Collider>().FirstOrDefault();
            if (collider == null) return "no collider under " + PathOf(met);
            var own = moving.GetComponent<Collider>();
            if (collider.isTrigger)
            {
                moving.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
                collider.gameObject.SendMessage("OnTriggerEnter", own, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                moving.SendMessage("OnCollisionEnter", new Collision { collider = collider }, SendMessageOptions.DontRequireReceiver);
                collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own }, SendMessageOptions.DontRequireReceiver);
            }
            Physics.s_met.Add(collider);
            try { RunFrames(1); }
            finally { Physics.s_met.Clear(); }
            return PathOf(moving) + " met " + PathOf(collider.gameObject);
        }

        /// <summary>Runs one typed command; the answer is what the player prints.</summary>
        public string Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "frames":
                    int n = 1;
                    if (rest.Length > 0 && !int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return "usage: frames N";
                    RunFrames(n);
                    return "frame " + Time.frameCount + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "s";
                case "scenes": return Scenes().TrimEnd();
                case "tree": return Tree(rest).TrimEnd();
                case "click":
                    {
                        // PATH, or PATH METHOD [ARGUMENT] for a button the scene file wires to a method
                        if (rest.Length == 0) return "usage: click PATH [METHOD [ARGUMENT]]";
                        if (Find(rest) != null) return Click(rest);
                        string[] words = rest.Split(' ');
                        if (words.Length >= 3 && Find(string.Join(" ", words.Take(words.Length - 2))) != null)
                            return Click(string.Join(" ", words.Take(words.Length - 2)), words[words.Length - 2], words[words.Length - 1]);
                        int s3 = rest.LastIndexOf(' ');
                        return s3 > 0 ? Click(rest.Substring(0, s3), rest.Substring(s3 + 1)) : Click(rest);
                    }
                case "press":
                    {
                        // PATH N: a finger pressed on PATH, held N frames and lifted
                        int s6 = rest.LastIndexOf(' ');
                        if (s6 < 0 || !int.TryParse(rest.Substring(s6 + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int held)) return "usage: press PATH N";
                        var pressed = Find(rest.Substring(0, s6));
                        if (pressed == null) return "not found: " + rest.Substring(0, s6);
                        string answer = Click(pressed, held);
                        return answer.StartsWith("clicked ") ? "pressed " + answer.Substring("clicked ".Length) + " for " + held + " frames" : answer;
                    }
                case "type":
                    {
                        // PATH TEXT: the path is the first word, or a quoted string
                        string p, t;
                        if (rest.StartsWith("\"")) { int q = rest.IndexOf('"', 1); if (q < 0) return "usage: type PATH TEXT"; p = rest.Substring(1, q - 1); t = rest.Substring(q + 1).Trim(); }
                        else { int s2 = rest.IndexOf(' '); if (s2 < 0) return "usage: type PATH TEXT"; p = rest.Substring(0, s2); t = rest.Substring(s2 + 1); }
                        return Type(p, t);
                    }
                case "drag":
                    {
                        // FROM TO: FROM is the first word, or a quoted string (a path whose names hold spaces)
                        int s4 = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ');
                        if (s4 <= 0 || s4 >= rest.Length) return "usage: drag FROM TO";
                        return Drag(rest.Substring(0, s4).Trim('"'), rest.Substring(s4 + 1).Trim());
                    }
                case "flick":
                    {
                        // PATH DX DY
                        string[] words = rest.Split(' ');
                        if (words.Length < 3 || !float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                            || !float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy)) return "usage: flick PATH DX DY";
                        return Flick(string.Join(" ", words.Take(words.Length - 2)), dx, dy);
                    }
                case "contact":
                    {
                        int s5 = rest.IndexOf(' ');
                        if (s5 < 0) return "usage: contact BODY COLLIDER";
                        return Contact(rest.Substring(0, s5), rest.Substring(s5 + 1).Trim());
                    }
                case "back": return Back();
                case "quit": Application.Quit(); return "quit";
                default: return "commands: frames N | scenes | tree [PATH] | click PATH [METHOD [ARGUMENT]] | press PATH N | drag FROM TO | type PATH TEXT | flick PATH DX DY | contact BODY COLLIDER | back | quit";
            }
        }
    }
}
