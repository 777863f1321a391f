/*
 * Tests how the remote's messages, sent to BlueToothManager through H.Send, drive the connection
 * banner, the score upload and the main button's path through the menus. A local ScoreServer plays
 * the score host wherever stars have to come back.
 */
using System.IO;
using UnityEngine;
using Xunit;
using K = UnityEngine.KeyCode;

public class ControllerTests
{
    [Fact]
    public void FirstConnectionUploadsOnceThenTheMenuUploadsOnShow()
    {
        H.Menu();
        HTTPMng.instance.host = H.Serve(out var server);
        try
        {
            // Level 5's stars are uploaded for D1 first, so the server holds them before the local
            // file is swapped for an empty one.
            PlayerPrefs.SetInt("lv5", 3);
            HTTPMng.instance.UploadScore("D1", () => { });
            Engine.Run(0.1f);
            PlayerPrefs.path = Path.GetTempFileName();
            H.Send("OnConnected", "D1");
            // The first connection uploads and merges the server's answer, bringing level 5 back
            // to 3 stars.
            Assert.Equal(3, JModel.GetStar(5));
            Assert.True(H.On("BlueConnect"));
            Engine.Run(2);
            Assert.False(H.On("BlueConnect"));
            // A second connection shows the banner again but does not upload: with another empty
            // file, level 5 stays at 0 until the main menu shows and its upload brings the 3 back.
            PlayerPrefs.path = Path.GetTempFileName();
            H.Send("OnConnected", "D1");
            Assert.True(H.On("BlueConnect"));
            Assert.Equal(0, JModel.GetStar(5));
            H.Key(K.RightArrow, 3);
            H.Key(K.Return, 2);
            Assert.True(H.On("MainMenu"));
            Assert.Equal(3, JModel.GetStar(5));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ConnectionBeforeTheMenuStillCountsAsFirst()
    {
        H.Build();
        H.Send("OnConnected", "D0");
        H.Key(K.Return);
        // The first-connection event was used up by the connection made during the splash.
        Assert.Null(H.Ui("BlueConnect").GetComponent<BlueToothUIConnect>().firstConnectEvent);
        Assert.True(H.On("BlueConnect"));
    }

    [Fact]
    public void MainButtonPlaysThroughTheControllerScreenOnceThenTheCentredLevel()
    {
        H.Menu();
        PlayerPrefs.SetInt("maxLv", 3);
        H.Key(K.RightArrow, 3);
        H.Key(K.Return);
        // Right 3 and Enter open Help; while it is up the main button does not open the controller
        // screen.
        H.Send("OnMainClick");
        Assert.True(H.On("Help") && !H.On("BlueOpen"));
        H.Key(K.Escape);
        H.Send("OnMainClick");
        Assert.True(H.On("BlueOpen"));
        H.Key(K.Escape);
        Assert.True(!H.On("BlueOpen") && H.On("MainMenu"));
        H.Send("OnMainClick");
        H.Send("OnMainClick");
        // The two clicks end on the level select with the controller screen closed; afterwards one
        // click from the menu goes straight to the level select.
        Assert.True(!H.On("BlueOpen") && !H.On("MainMenu") && H.On("LevelSelect"));
        H.Key(K.Escape);
        Assert.True(H.On("MainMenu"));
        H.Send("OnMainClick");
        Assert.True(!H.On("BlueOpen") && H.On("LevelSelect"));
        H.Key(K.RightArrow);
        // In the level select the main button plays the centred level, moved to level 2 by one
        // right press.
        H.Send("OnMainClick");
        Assert.True(GameObject.Find("L02(Clone)") && !H.On("LevelSelect"));
    }
}
