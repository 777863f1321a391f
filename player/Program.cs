// The start: builds the scene, runs frames, takes remote/controller commands on stdin, prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

static class Program
{
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow },
        { "right", KeyCode.RightArrow }, { "enter", KeyCode.Return }, { "esc", KeyCode.Escape },
    };

    static void Main()
    {
        Scene.Build();
        Engine.Frame();
        Print();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            var a = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                continue;
            }
            var arg = a.Length > 1 ? a[1] : "";
            float f = 0.5f;
            Console.WriteLine("# " + line.Trim());
            if (keys.TryGetValue(a[0], out var k))
            {
                Engine.Press(k);
            }
            else if (a[0] == "click" || a[0] == "connect")
            {
                GameObject.Find("BlueToothManager").SendMessage(a[0] == "click" ? "OnMainClick" : "OnConnected", arg);
            }
            else if (a[0] == "drag" && float.TryParse(arg, out var dx))
            {
                Drag(dx);
            }
            else if (a[0] != "wait" || !float.TryParse(arg, out f))
            {
                Console.WriteLine("commands: up down left right enter esc click | connect ID | drag DX | wait SECONDS");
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
        var h = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).OfType<IDragHandler>().FirstOrDefault();
        if (h == null)
        {
            Console.WriteLine("nothing to drag");
            return;
        }
        var e = new PointerEventData(EventSystem.current) { delta = new Vector2(dx, 0) };
        (h as IBeginDragHandler)?.OnBeginDrag(e);
        h.OnDrag(e);
        (h as IEndDragHandler)?.OnEndDrag(e);
    }

    static void Print()
    {
        foreach (var r in Engine.Roots())
        {
            if (r.activeSelf && r.transform.childCount > 0)
            {
                Node(r.transform, "");
            }
        }
        var f = EventSystem.current.currentSelectedGameObject;
        if (f && !f.activeInHierarchy)
        {
            Console.WriteLine("focus (hidden): " + f.name);
        }
        var am = AudioManager.instance;
        var s = am ? am.GetComponent<AudioSource>() : null;
        if (s && s.isPlaying && s.clip)
        {
            Console.WriteLine("music: " + s.clip.name);
        }
        Console.WriteLine();
    }

    static List<Transform> Kids(Transform t)
    {
        var l = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                l.Add(t.GetChild(i));
            }
        }
        return l;
    }

    static int Height(Transform t)
    {
        return 1 + Kids(t).Select(Height).DefaultIfEmpty(0).Max();
    }

    // Small subtrees and buttons print on one line, children in parentheses.
    static void Node(Transform t, string ind)
    {
        if (Height(t) <= 2 || t.GetComponent<Button>())
        {
            Console.WriteLine(ind + Flat(t));
            return;
        }
        Console.WriteLine(ind + Info(t.gameObject));
        var ks = Kids(t);
        // Long lists (the score grid) print three to a line.
        for (int i = 0; i < ks.Count; i += ks.Count > 20 ? 3 : 1)
        {
            if (ks.Count > 20)
            {
                Console.WriteLine(ind + "  " + string.Join(" | ", ks.Skip(i).Take(3).Select(k => Flat(k, false))));
            }
            else
            {
                Node(ks[i], ind + "  ");
            }
        }
    }

    static string Flat(Transform t, bool pos = true)
    {
        var k = Kids(t);
        return Info(t.gameObject, pos) + (k.Count > 0 ? " (" + string.Join(" ", k.Select(c => Flat(c))) + ")" : "");
    }

    static string Info(GameObject g, bool pos = true)
    {
        var s = (EventSystem.current.currentSelectedGameObject == g ? "> " : "") + g.name;
        var rt = g.transform as RectTransform;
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
        var tg = g.GetComponent<Toggle>();
        if (tg && tg.isOn)
        {
            s += " on";
        }
        var cg = g.GetComponent<CanvasGroup>();
        if (cg && cg.alpha < 1)
        {
            s += " alpha" + cg.alpha.ToString("0.##");
        }
        var mr = g.GetComponent<MeshRenderer>();
        if (mr && mr.enabled)
        {
            var tex = mr.sharedMaterial ? mr.sharedMaterial.GetTexture("_MainTex") : null;
            s += " [mesh" + (tex ? " " + tex.name : "") + "]";
        }
        return s;
    }
}
