// The game's scene and assets as the Unity scene and asset database would hold them (art is blank).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Shared by every prefab mesh; Assets creates it before any call to Mesh.
    /// </summary>
    static Mesh cube;

    // A new object, inactive before any component is added when active is false.
    static GameObject Go(string name, Transform parent, bool active = true, bool ui = true)
    {
        // UI objects get a RectTransform, which Program.Info reads for anchored positions; 3D
        // objects pass ui false.
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (!active)
        {
            // In Unity, adding a component to an active object runs its Awake at once. Panels here
            // hook their buttons in Awake, from fields such as closeBtn that Build assigns only
            // after AddComponent, so hiding first keeps Awake until the panel is first shown.
            g.SetActive(false);
        }
        if (parent)
        {
            // Passing false keeps the child's local values rather than its world placement.
            g.transform.SetParent(parent, false);
        }
        return g;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static Button Btn(string name, Transform parent)
    {
        return Add<Button>(name, parent);
    }

    static Image Img(string name, Transform parent, string sprite)
    {
        var i = Add<Image>(name, parent);
        i.sprite = Resources.Load<Sprite>(sprite);
        return i;
    }

    // An asset root: registered before it gets children or components, so it never gets messages.
    static Transform Asset(string path, string name)
    {
        var g = new GameObject(name);
        Resources.Add(path, g);
        return g.transform;
    }

    static GameObject Mesh(GameObject g)
    {
        g.AddComponent<MeshFilter>().sharedMesh = cube;
        g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        return g;
    }

    static Mesh Cube()
    {
        var m = new Mesh();
        var v = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            // Bits 0, 1 and 2 of i pick x, y and z: i = 5 (binary 101) gives (0.5, -0.5, 0.5).
            v[i] = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f);
        }
        m.vertices = v;
        m.uv = new Vector2[8];
        // Twelve triangles, two for each of the six faces, indexing the eight corners built above.
        m.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
        return m;
    }

    static GameObject[] Assets()
    {
        cube = Cube();
        // The number prefab is an asset root with a mesh child of the same name. The root is
        // registered first, so its child is added after registration.
        Mesh(Go("num", Asset("Game/num", "num"), true, false));
        Mesh(Asset("Game/line", "line").gameObject);
        var shapes = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight shape prefabs, Shape0 to Shape7, each with a ScaleAnimation; STCGame's Up/Down
            // choice is clamped to this count.
            shapes[i] = Mesh(Asset("Game/shape" + i, "Shape" + i).gameObject);
            shapes[i].AddComponent<ScaleAnimation>();
        }
        // Levels: 2 to 4 blocks named letter + type, between the light (z -10) and the wall (z 10).
        for (int l = 1; l <= JModel.totalLevel; l++)
        {
            var r = Asset("Game/L" + JALG.EncodeNum(l), "L" + JALG.EncodeNum(l));
            // Levels cycle block counts: level 1 has 3 blocks, level 2 has 4, and level 3 has 2.
            int n = 2 + l % 3;
            for (int j = 0; j < n; j++)
            {
                // The name is letter plus type, with the type from 1 to 7: in level 1, block 0 is
                // "A2" ((1 + 0) % 7 + 1), block 1 is "B5" and block 2 is "C1".
                var b = Mesh(Go("ABCD"[j] + "" + ((l + j * 3) % 7 + 1), r, true, false));
                // Blocks are centred two units apart on x and alternate y between 0 and 1; three
                // blocks sit at x -2, 0 and 2.
                b.transform.localPosition = new Vector3((j - (n - 1) / 2f) * 2, j % 2, 0);
                b.AddComponent<GAShap>();
            }
        }
        return shapes;
    }

    public static void Build()
    {
        var shapes = Assets();

        var m = new GameObject("Managers");
        var http = m.AddComponent<HTTPMng>();
        // A non-empty SCORE_URL replaces the score server host; otherwise the component keeps its
        // own value.
        var url = Environment.GetEnvironmentVariable("SCORE_URL");
        if (!string.IsNullOrEmpty(url))
        {
            http.host = url;
        }
        m.AddComponent<JTimeControl>();
        m.AddComponent<ButtonControllers>();
        // The AudioSource is added before AudioManager, so PlayMusic finds it, and Program.Print
        // reads it through AudioManager.instance.
        m.AddComponent<AudioSource>();
        m.AddComponent<AudioManager>();

        // The canvas is an active root; every panel under it is created hidden except Splash.
        var c = Go("Canvas", null).transform;

        var menu = Go("MainMenu", c, false).AddComponent<STCMainUI>();
        var t = menu.transform;
        menu.playBtn = Btn("Play", t);
        menu.achiveBtn = Btn("Achievements", t);
        menu.timControlBtn = Btn("TimeControl", t);
        menu.helpBtn = Btn("Help", t);
        menu.movieBtn = Btn("Movie", t);
        menu.blueIcon = Go("BlueIcon", t);
        menu.mask = Go("Mask", t, false);

        var lv = Go("LevelSelect", c, false).AddComponent<STCLevelSelectPage>();
        t = lv.transform;
        for (int i = 0; i < 7; i++)
        {
            var s = Btn("Slot" + i, t).transform;
            ((RectTransform)s).anchoredPosition = new Vector2((i - 3) * 200, 0);
            Add<Image>("Icon", s);
            Add<Text>("LevelLabel", Go("Lock", s).transform);
            var u = Go("UnLock", s).transform;
            Add<Text>("LevelLabel", u);
            for (int j = 0; j < 3; j++)
            {
                Go("Star" + j, u);
            }
            lv.items.Add(s.gameObject);
        }
        lv.close = Btn("Close", t);
        lv.gap = new Vector2(200, 0);

        var help = Go("Help", c, false).AddComponent<STCHowToPlayPanel>();
        Img("Page", help.transform, "help/page");
        help.closeBtn = Btn("Close", help.transform);

        var tc = Go("TimeControl", c, false).AddComponent<STCTimeControlPanel>();
        t = tc.transform;
        var bs = new Button[4];
        var ts = new Toggle[4];
        var tg = Go("Toggles", t);
        tc.tgroup = tg.AddComponent<ToggleGroup>();
        string[] nm = { "All", "15", "30", "60" };
        for (int i = 0; i < 4; i++)
        {
            bs[i] = Btn(nm[i], t);
            // Each time button carries a hidden "S" child.
            Go("S", bs[i].transform, false);
            ts[i] = Add<Toggle>("T" + nm[i], tg.transform);
            ts[i].group = tc.tgroup;
        }
        // "All" starts as the chosen toggle of the group.
        ts[0].isOn = true;
        tc.ball = bs[0];
        tc.b15 = bs[1];
        tc.b30 = bs[2];
        tc.b60 = bs[3];
        tc.tall = ts[0];
        tc.t15 = ts[1];
        tc.t30 = ts[2];
        tc.t60 = ts[3];
        tc.close = Btn("Close", t);

        var sc = Go("Achievements", c, false).AddComponent<STCScorePanel>();
        t = sc.transform;
        sc.lb_cur = Add<Text>("Cur", t);
        sc.lb_total = Add<Text>("Total", t);
        sc.list = Add<ScrollRect>("List", t);
        sc.content = (RectTransform)Go("Content", sc.list.transform).transform;
        // The achievement cell is built hidden and handed over as the prefab that the score panel
        // copies.
        var cell = Go("Cell", t, false).transform;
        Go("A1", cell);
        Go("A2", cell);
        Add<Image>("Icon", cell);
        Add<Image>("Name", cell);
        Go("Select", cell, false);
        sc.prefab = cell.gameObject;
        sc.startPos = new Vector2(-300, -150);
        sc.gap = new Vector2(300, -300);
        sc.close = Btn("Close", t);

        var over = Go("TimeOver", c, false).AddComponent<STCTimeOver>();
        over.closeBtn = Btn("Close", over.transform);
        var qg = Go("QuitGame", c, false).AddComponent<STCQuitGame>();
        qg.closeBtn = Btn("Close", qg.transform);
        var qp = Go("QuitPanel", c, false).AddComponent<STCQuitPanel>();
        qp.closeBtn = Btn("Close", qp.transform);
        qp.quitBtn = Btn("Quit", qp.transform);
        var bc = Go("BlueConnect", c, false).AddComponent<BlueToothUIConnect>();
        var bo = Go("BlueOpen", c, false).AddComponent<BlueToothUIOpen>();
        bo.btn = Btn("Open", bo.transform);

        // The only panel created active, so its components start in the first frame and the run
        // begins there.
        var sp = Go("Splash", c).AddComponent<STCSplash>();
        t = sp.transform;
        sp.pages = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            sp.pages[i] = Img("Page" + i, t, "splash/" + i).gameObject;
        }
        // The splash holds the Managers object.
        sp.mng = new[] { m };
        sp.Logo = Go("Logo", t);
        sp.Logo.AddComponent<CanvasGroup>();
        sp.simulator = Go("Simulator", t);
        sp.btn = Btn("Skip", t);
        sp.aa = sp.gameObject.AddComponent<AlphaAnimation>();
        sp.aa.from = 0;
        sp.aa.to = 1;
        sp.aa.duration = 0.3f;

        var gg = new GameObject("Game");
        // Game is hidden before STCGame is added, so STCGame's OnEnable, which subscribes to
        // BlueToothManager.instance, waits until Play activates it.
        gg.SetActive(false);
        var game = gg.AddComponent<STCGame>();
        var ga = Go("Scene", gg.transform, true, false).AddComponent<GAScene>();
        t = ga.transform;
        // The light, wall and camera sit on the z axis at -10, 10 and -15, around the level blocks
        // placed at z 0.
        ga.light = Go("Light", t, true, false);
        ga.light.transform.localPosition = new Vector3(0, 0, -10);
        ga.wall = Go("Wall", t, true, false);
        ga.wall.transform.localPosition = new Vector3(0, 0, 10);
        ga.camera = Go("Camera", t, true, false).AddComponent<Camera>();
        ga.camera.transform.localPosition = new Vector3(0, 0, -15);
        ga.shapes = shapes;

        menu.splash = sp;
        menu.howToPlay = help;
        menu.timeControlPanel = tc;
        menu.achivePanel = sc;
        menu.lvPage = lv;
        menu.game = game;
        menu.quitGame = qg;
        menu.blueConnect = bc;
        menu.blueOpen = bo;
        // A chained assignment: all eight panels get the same main menu reference.
        sp.mainui = lv.mainui = help.mainui = tc.mainui = sc.mainui = qg.mainui = qp.mainui = bo.mainui = menu;
        lv.game = qp.game = game;
        tc.timeover = over;
        bo.lvPage = game.lvPage = lv;
        game.scene = ga;
        game.quitPanel = qp;
    }
}
