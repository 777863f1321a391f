/*
 * Tests of a level played with the arrow keys: Left and Right move between places and Up and Down
 * change the selected place. Return or the main button checks the answer, saving stars and
 * unlocking the next level. The last test builds a GAScene by hand and checks how points and block
 * meshes are projected from the light onto the wall.
 */
using UnityEngine;
using Xunit;
using K = UnityEngine.KeyCode;

public class LevelTests
{
    /// <summary>
    /// Name of the texture on the num child of a place's numObj.
    /// </summary>
    static string Tex(GAShap s) => s.numObj.transform.Find("num").GetComponent<MeshRenderer>().material.GetTexture("_MainTex").name;

    // From the first place (sel 0) puts the right block on places from..to-1.
    static void Solve(GAShap[] s, int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            // The first move takes from steps right from place 0; each later place is one step on.
            H.Key(K.RightArrow, i > from ? 1 : from);
            // A place is solved by pressing Up as many times as its block's type.
            H.Key(K.UpArrow, s[i].type);
        }
    }

    [Fact]
    public void ChecksScoreStarsUnlockAndReturnToLevelSelect()
    {
        var s = H.Level();
        var level = GameObject.Find("L01(Clone)");
        Assert.Equal("bg_game", H.Audio.clip.name);
        // Before any check every place shows its number object and hides the block's own mesh; a
        // passed check swaps both.
        Assert.All(s, b => Assert.True(b.numObj.activeSelf && !b.GetComponent<MeshRenderer>().enabled));
        Assert.Equal("Game/N2", Tex(s[1]));
        Solve(s, 0, s.Length);
        H.Key(K.Return);
        Assert.All(s, b => Assert.True(!b.numObj.activeSelf && b.GetComponent<MeshRenderer>().enabled));
        Assert.Equal(3, JModel.GetStar(1));
        Assert.Equal(2, JModel.GetMaxLv());
        // The level stays on screen briefly; 2 s later it and the Game object are gone and the
        // level select is back.
        Assert.True(level && !H.On("LevelSelect"));
        Engine.Run(2);
        Assert.True(!level && !GameObject.Find("Game") && H.On("LevelSelect"));
        H.Key(K.RightArrow);
        H.Key(K.Return);
        s = GameObject.Find("L02(Clone)").GetComponentsInChildren<GAShap>();
        // One extra Up at place 0, then only the last place is solved, so the Return check below
        // fails.
        H.Key(K.UpArrow);
        Solve(s, s.Length - 1, s.Length);
        H.Key(K.Return);
        // After the failed check the solved last place shows Game/N followed by the block count
        // and every other place Game/Nw; only the solved place hides its number object.
        Assert.All(s, b => Assert.Equal(b == s[^1] ? "Game/N" + s.Length : "Game/Nw", Tex(b)));
        Assert.True(!s[^1].numObj.activeSelf && s[0].numObj.activeSelf);
        H.Key(K.LeftArrow, s.Length);
        // Extra Left presses stop at place 0; the rest is then solved and the main button checks
        // like Return, giving 2 stars and unlocking level 3.
        Solve(s, 0, s.Length - 1);
        H.Send("OnMainClick");
        Assert.Equal(2, JModel.GetStar(2));
        Assert.Equal(3, JModel.GetMaxLv());
    }

    [Fact]
    public void QuitPanelGoesBackToTheLevelOrFinishesIt()
    {
        var s = H.Level();
        var level = GameObject.Find("L01(Clone)");
        H.Key(K.Escape);
        Assert.True(H.On("QuitPanel"));
        // Escape opens the quit panel with Close selected; a second Escape closes it.
        Assert.Equal("Close", H.Sel);
        H.Key(K.Escape);
        Assert.False(H.On("QuitPanel"));
        H.Key(K.RightArrow);
        Assert.Equal(s[1].numObj.name, H.Sel);
        H.Key(K.UpArrow);
        // Up hides the selected place's number object and two Downs bring it back.
        Assert.False(s[1].numObj.activeSelf);
        H.Key(K.DownArrow, 2);
        Assert.True(s[1].numObj.activeSelf);
        H.Key(K.Escape);
        H.Key(K.RightArrow);
        // Escape reopens the panel; Right moves to its other button and Return leaves for the main
        // menu, not the level select, saving no stars.
        H.Key(K.Return);
        Assert.True(!level && !GameObject.Find("Game") && !H.On("QuitPanel") && H.On("MainMenu"));
        H.Key(K.RightArrow);
        Assert.Equal("Achievements", H.Sel);
        Assert.Equal(0, JModel.GetStar(1));
    }

    [Fact]
    public void ShadowIsTheBlockProjectedOnTheWall()
    {
        H.Fresh();
        var sc = new GameObject("S").AddComponent<GAScene>();
        sc.light = new GameObject("L");
        sc.light.transform.localPosition = new Vector3(0, 0, -10);
        sc.wall = new GameObject("W");
        sc.wall.transform.localPosition = new Vector3(0, 0, 10);
        // Light at z −10, wall at z 10: the ray through (1, 1, 0) covers 10 in z and needs 20 to
        // reach the wall, so the point doubles to (2, 2, 10); a point behind the light gives zero.
        H.Near(new Vector3(2, 2, 10), sc.GetPoint(new Vector3(1, 1, 0)));
        Assert.Equal(Vector3.zero, sc.GetPoint(new Vector3(0, 0, -20)));
        var b = new GameObject("A3");
        // Kept inactive until mesh, renderer and parent are set, so GAShap finds them when the
        // object is activated.
        b.SetActive(false);
        b.transform.SetParent(sc.transform);
        b.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 1, 0), new Vector3(1, 0, 0) }, triangles = new[] { 0, 1, 0 } };
        b.AddComponent<MeshRenderer>();
        var g = b.AddComponent<GAShap>();
        b.SetActive(true);
        Assert.Equal(3, g.type);
        var m = g.shadow.GetComponent<MeshFilter>().mesh;
        // The shadow mesh holds the block's vertices projected onto the wall and keeps its
        // triangles.
        H.Near(new Vector3(0, 2, 10), m.vertices[0]);
        H.Near(new Vector3(2, 0, 10), m.vertices[1]);
        Assert.Equal(new[] { 0, 1, 0 }, m.triangles);
        b.transform.localPosition = new Vector3(0, 0, 5);
        Engine.Frame();
        // After the block moves to z 5 and a frame passes, the vertex at (0, 1, 5) is 15 from the
        // light and the wall is 20 away. Its y is therefore scaled by 20/15 to 4/3. The expected z
        // is 5, not the wall's 10.
        H.Near(new Vector3(0, 4 / 3f, 5), g.shadow.GetComponent<MeshFilter>().mesh.vertices[0]);
    }
}
