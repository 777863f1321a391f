using UnityEngine;
using Xunit;
using K = UnityEngine.KeyCode;

public class ControllerTests
{
    [Fact]
    public void FirstConnectEventRunsOnlyOnTheFirstConnection()
    {
        H.Menu();
        var bc = H.Ui("BlueConnect").GetComponent<BlueToothUIConnect>();
        var upload = bc.firstConnectEvent;
        Assert.NotNull(upload);
        int n = 0;
        bc.firstConnectEvent = () => { n++; upload(); };
        H.Send("OnConnected", "D1");
        Assert.Equal(1, n);
        Assert.Equal("D1", BlueToothManager.instance.did);
        Assert.True(H.On("BlueConnect"));
        Engine.Run(2);
        Assert.False(H.On("BlueConnect"));
        H.Send("OnConnected", "D1");
        Assert.Equal(1, n);
        Assert.True(H.On("BlueConnect"));
    }

    [Fact]
    public void ConnectionBeforeTheMenuStillCountsAsFirst()
    {
        H.Build();
        H.Send("OnConnected", "D0");
        H.Key(K.Return);
        Assert.Null(H.Ui("BlueConnect").GetComponent<BlueToothUIConnect>().firstConnectEvent);
        Assert.True(H.On("BlueConnect"));
    }

    [Fact]
    public void MainButtonPlaysThroughTheControllerScreenOnceThenTheCentredLevel()
    {
        H.Menu();
        PlayerPrefs.SetInt("maxLv", 3);
        H.Send("OnMainClick");
        Assert.True(H.On("BlueOpen"));
        H.Key(K.Escape);
        Assert.True(!H.On("BlueOpen") && H.On("MainMenu"));
        H.Send("OnMainClick");
        H.Send("OnMainClick");
        Assert.True(!H.On("BlueOpen") && !H.On("MainMenu") && H.On("LevelSelect"));
        H.Key(K.Escape);
        Assert.True(H.On("MainMenu"));
        H.Send("OnMainClick");
        Assert.True(!H.On("BlueOpen") && H.On("LevelSelect"));
        H.Key(K.RightArrow);
        H.Send("OnMainClick");
        Assert.True(GameObject.Find("L02(Clone)") && !H.On("LevelSelect"));
    }
}
