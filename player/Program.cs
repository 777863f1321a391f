// The start: builds the scene, runs frames, reads commands from stdin, prints the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

static class Program
{
    /// <summary>
    /// Command words for the remote; a word's index here picks the key at the same index in keys,
    /// so "left" (index 2) presses LeftArrow.
    /// </summary>
    static readonly string[] names = { "up", "down", "left", "right", "enter", "esc" };
    static readonly KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.Escape };

    static void Main()
    {
        Scene.Build();
        Engine.Frame();
        Print();
        string line;
        // Stops at end of input or once Application.Quit has set Engine.quit during a run of
        // frames.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, so in "connect my id" the argument keeps its inner
            // spaces as "my id".
            var a = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                continue;
            }
            var arg = a.Length > 1 ? a[1] : "";
            // Each handled command except wait then runs 0.5 s, which is 25 frames of 0.02 s;
            // "wait 2" overwrites f through TryParse and runs 100 frames.
            float f = 0.5f;
            // The command is echoed before it is handled, so an unknown command also appears in
            // the output ahead of its error line.
            Console.WriteLine("# " + line.Trim());
            var k = Array.IndexOf(names, a[0]);
            if (k >= 0)
            {
                // Press only queues the key; it counts as down in the first frame that Engine.Run
                // below executes.
                Engine.Press(keys[k]);
            }
            else if (a[0] == "click" || a[0] == "connect")
            {
                // Acts as the device: it delivers OnMainClick or OnConnected, with the argument,
                // to the object named BlueToothManager, as the Android side would.
                GameObject.Find("BlueToothManager").SendMessage(a[0] == "click" ? "OnMainClick" : "OnConnected", arg);
            }
            else if (a[0] == "drag" && float.TryParse(arg, out var dx))
            {
                Drag(dx);
            }
            else if (a[0] != "wait" || !float.TryParse(arg, out f))
            {
                Console.WriteLine("unknown command");
                continue;
            }
            Engine.Run(f);
            Print();
        }
        if (Engine.quit)
        {
            Console.WriteLine("quit");
        }
    }

    static void Drag(float dx)
    {
        // Takes the first IDragHandler among the components under the scene roots, then gives it
        // one begin, drag and end sequence with the same horizontal delta.
        var h = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).OfType<IDragHandler>().FirstOrDefault();
        if (h == null)
        {
            return;
        }
        var e = new PointerEventData(EventSystem.current) { delta = new Vector2(dx, 0) };
        (h as IBeginDragHandler)?.OnBeginDrag(e);
        h.OnDrag(e);
        (h as IEndDragHandler)?.OnEndDrag(e);
    }

    static void Print()
    {
        // Roots() leaves out assets, and roots without children, such as Managers, are skipped.
        foreach (var r in Engine.Roots().Where(r => r.activeSelf && r.transform.childCount > 0))
        {
            Node(r.transform, "");
        }
        var f = EventSystem.current.currentSelectedGameObject;
        // Reports focus that is still set on an object hidden by it or by a parent.
        if (f && !f.activeInHierarchy)
        {
            Console.WriteLine("focus (hidden): " + f.name);
        }
        // This AudioSource only records the clip it was given, so the line names the music that
        // would be playing.
        var s = AudioManager.instance.GetComponent<AudioSource>();
        if (s.isPlaying)
        {
            Console.WriteLine("music: " + s.clip.name);
        }
        Console.WriteLine();
    }

    /// <summary>
    /// Counts only children that are active themselves, so hidden panels and their subtrees never
    /// print.
    /// </summary>
    static Transform[] Kids(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).ToArray();

    /// <summary>
    /// A leaf is 1 and each level adds one: a button with a Text child has height 2.
    /// </summary>
    static int Height(Transform t) => 1 + Kids(t).Select(Height).DefaultIfEmpty(0).Max();

    // Small subtrees and buttons print on one line, children in parentheses.
    static void Node(Transform t, string ind)
    {
        // Height 2 or less means t's children are leaves; buttons print whole on one line even
        // when deeper.
        if (Height(t) <= 2 || t.GetComponent<Button>())
        {
            Console.WriteLine(ind + Flat(t));
            return;
        }
        Console.WriteLine(ind + Info(t.gameObject));
        var ks = Kids(t);
        // Long lists (the score grid) print three to a line.
        for (int i = 0; i < ks.Length; i += 3)
        {
            // More than 20 children print as plain entries without positions, three per line
            // joined by " | "; shorter lists recurse into each child.
            if (ks.Length > 20)
            {
                Console.WriteLine(ind + "  " + string.Join(" | ", ks.Skip(i).Take(3).Select(k => Flat(k, false))));
                continue;
            }
            foreach (var k in ks.Skip(i).Take(3))
            {
                Node(k, ind + "  ");
            }
        }
    }

    static string Flat(Transform t, bool pos = true)
    {
        var k = Kids(t);
        // Recurses through every active descendant, so a button's labels and icons appear inside
        // its parentheses.
        return Info(t.gameObject, pos) + (k.Length > 0 ? " (" + string.Join(" ", k.Select(c => Flat(c))) + ")" : "");
    }

    static string Info(GameObject g, bool pos = true)
    {
        // "> " marks the object the EventSystem has selected.
        var s = (EventSystem.current.currentSelectedGameObject == g ? "> " : "") + g.name;
        var rt = g.transform as RectTransform;
        // UI objects print their anchored position and other objects their local position with z
        // added; Slot0 at (0 - 3) * 200 prints "@-600,0", and a zero position prints nothing.
        Vector3 p = rt ? rt.anchoredPosition : g.transform.localPosition;
        if (pos && p != Vector3.zero)
        {
            s += "@" + p.x.ToString("0.#") + "," + p.y.ToString("0.#") + (rt ? "" : "," + p.z.ToString("0.#"));
        }
        var tx = g.GetComponent<Text>();
        if (tx)
        {
            s += " \"" + tx.text + "\"";
        }
        var im = g.GetComponent<Image>();
        if (im && im.sprite)
        {
            s += "=" + im.sprite.name;
        }
        var cg = g.GetComponent<CanvasGroup>();
        if (cg && cg.alpha < 1)
        {
            s += " alpha" + cg.alpha.ToString("0.##");
        }
        var mr = g.GetComponent<MeshRenderer>();
        if (mr && mr.enabled)
        {
            // Reads the material's _MainTex, so a mesh shows a texture name only once one has been
            // set on its material.
            var tex = mr.sharedMaterial.GetTexture("_MainTex");
            s += " [mesh" + (tex ? " " + tex.name : "") + "]";
        }
        return s;
    }
}
