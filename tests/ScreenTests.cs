/*
 * Tests of the key-driven screens: splash and movie, the main menu's focus and dialogs,
 * achievements, the time limit and the level select. Each one checks which Canvas panels are
 * active, what is selected and which music plays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using K = UnityEngine.KeyCode;

public class ScreenTests
{
    [Fact]
    public void SplashRunsToTheMenuAndMovieReplaysItUntilSkipped()
    {
        H.Build();
        Assert.True(H.On("Splash") && !H.On("MainMenu"));
        Assert.Equal("bg_splash", H.Audio.clip.name);
        // 5 s in, the splash is on its first page; the menu appears only between 45 and 46.5 s.
        Engine.Run(5);
        Assert.True(H.On("Splash/Page0"));
        Engine.Run(40);
        Assert.False(H.On("MainMenu"));
        Engine.Run(1.5f);
        Assert.True(H.On("MainMenu") && !H.On("Splash"));
        Assert.Equal("bg_main", H.Audio.clip.name);
        // The fifth menu item, Movie, plays the splash again with Skip selected.
        H.Key(K.RightArrow, 4);
        H.Key(K.Return);
        Assert.True(H.On("Splash"));
        Assert.Equal("Skip", H.Sel);
        H.Key(K.Return);
        Assert.True(H.On("MainMenu") && !H.On("Splash"));
    }

    [Fact]
    public void MenuFocusHelpAndQuitDialog()
    {
        H.Menu();
        var music = H.Audio.clip;
        Assert.Equal("bg_main", music.name);
        Assert.True(H.Audio.loop && H.Audio.isPlaying);
        Assert.Equal("Play", H.Sel);
        // Left on the first item stays there, and Down moves like Right and stops at the last
        // item, Movie.
        H.Key(K.LeftArrow);
        Assert.Equal("Play", H.Sel);
        H.Key(K.DownArrow, 5);
        Assert.Equal("Movie", H.Sel);
        H.Key(K.UpArrow);
        Assert.Equal("Help", H.Sel);
        H.Key(K.Return);
        Assert.True(H.On("Help"));
        Assert.Equal("Close", H.Sel);
        H.Key(K.Escape);
        Assert.True(!H.On("Help") && H.On("MainMenu"));
        // Closing Help puts the selection back on Play and keeps the same music clip.
        Assert.Equal("Play", H.Sel);
        Assert.Same(music, H.Audio.clip);
        H.Key(K.RightArrow, 3);
        // Right 3 reaches Help; the second Return presses its selected Close.
        H.Key(K.Return, 2);
        Assert.True(!H.On("Help") && H.On("MainMenu"));
        H.Key(K.Escape);
        Assert.True(H.On("QuitGame"));
        H.Send("OnMainClick");
        Assert.False(H.On("BlueOpen"));
        // Return picks the dialog's selected button, which closes it without quitting; Escape
        // while the dialog is open quits.
        H.Key(K.Return);
        Assert.True(!H.On("QuitGame") && H.On("MainMenu") && !Engine.quit);
        H.Key(K.Escape, 2);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AchievementsCountFinishedLevelsAndArrowsReachClose()
    {
        H.Menu();
        PlayerPrefs.SetInt("lv2", 1);
        PlayerPrefs.SetInt("lv50", 3);
        H.Key(K.RightArrow);
        H.Key(K.Return);
        // Two levels have stars, so the count reads 2.
        Assert.Equal("2/", H.Ui("Achievements/Cur").GetComponent<Text>().text);
        var cells = H.Ui("Achievements/List/Content");
        bool Cell(int i, string c) => cells.GetChild(i).Find(c).gameObject.activeSelf;
        // Cell 1, level 2 with stars, shows A2 and its name; cell 0, level 1 without, shows A1
        // instead.
        Assert.True(Cell(1, "A2") && Cell(1, "Name") && !Cell(0, "A2") && Cell(0, "A1"));
        Assert.Equal("play/L02_t", cells.GetChild(1).Find("Name").GetComponent<Image>().sprite.name);
        Assert.True(Cell(0, "Select"));
        H.Key(K.DownArrow, 16);
        H.Key(K.RightArrow);
        // 16 Downs and one Right move the marker from cell 0 to cell 49, the last; one more Right
        // reaches Close.
        Assert.True(Cell(49, "Select") && !Cell(0, "Select"));
        H.Key(K.RightArrow);
        Assert.Equal("Close", H.Sel);
        H.Key(K.Return);
        Assert.True(!H.On("Achievements") && H.On("MainMenu"));
    }

    [Fact]
    public void TimeLimitOpensTimeOverWhichQuits()
    {
        H.Menu();
        H.Key(K.RightArrow, 2);
        H.Key(K.Return);
        // The time menu opens on the current setting, All; Right and Return choose 15, whose S
        // marker replaces All's.
        Assert.Equal("All", H.Sel);
        H.Key(K.RightArrow);
        H.Key(K.Return);
        Assert.True(H.On("TimeControl/15/S") && !H.On("TimeControl/All/S"));
        H.Key(K.Escape);
        Assert.True(!H.On("TimeControl") && H.On("MainMenu"));
        // No TimeOver 5 s before 15 minutes, shown by 5 s after; Return on it quits.
        Engine.Run(15 * 60 - 5);
        Assert.False(H.On("TimeOver"));
        Engine.Run(10);
        Assert.True(H.On("TimeOver"));
        H.Key(K.Return);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelSelectShowsLocksMovesAndTakesEnterOnTheLevelRow()
    {
        H.Menu();
        PlayerPrefs.SetInt("maxLv", 3);
        PlayerPrefs.SetInt("lv1", 3);
        PlayerPrefs.SetInt("lv2", 1);
        PlayerPrefs.SetInt("nearLv", 2);
        H.Key(K.Return, 2);
        Transform S(int l) => H.Ui("LevelSelect/LvPrefab" + l);
        bool On(int l, string c) => S(l).Find(c).gameObject.activeSelf;
        // The slot before level 1 is built but hidden.
        Assert.False(S(-1).gameObject.activeSelf);
        Assert.True(On(1, "UnLock/Star0") && On(1, "UnLock/Star2"));
        // With 1 star only Star2 shows; level 1 with 3 stars shows Star0 and Star2.
        Assert.True(!On(2, "UnLock/Star0") && !On(2, "UnLock/Star1") && On(2, "UnLock/Star2"));
        Assert.Equal("2", S(2).Find("UnLock/LevelLabel").GetComponent<Text>().text);
        // Level 4 is past maxLv 3 and shows only the lock.
        Assert.True(On(4, "Lock") && !On(4, "UnLock") && !On(4, "Icon"));
        // Two presses one frame apart, then 0.4 s, leave level 3 centred at anchored position
        // zero, with a slot built for level 6 and none for 7.
        Engine.Press(K.RightArrow);
        Engine.Frame();
        Engine.Press(K.RightArrow);
        Engine.Run(0.4f);
        Assert.Equal(Vector2.zero, ((RectTransform)S(3)).anchoredPosition);
        Assert.True(S(6).gameObject.activeSelf && S(7) == null);
        H.Key(K.RightArrow);
        // Return on the locked level 4 starts nothing.
        H.Key(K.Return);
        Assert.True(H.On("LevelSelect") && !GameObject.Find("Game"));
        H.Key(K.UpArrow);
        // Up leaves the level row for Close; Return there goes back to the main menu without
        // quitting.
        Assert.Equal("Close", H.Sel);
        H.Key(K.Return);
        Assert.True(!H.On("LevelSelect") && H.On("MainMenu") && !Engine.quit);
    }
}
