/*
 * Init creates one manager object, under the name the device messages target. ConnectBlue asks the
 * Android activity to connect and passes this object's name so the answers come back as
 * OnConnected and OnMainClick messages. These store the device id and raise connectEvent or
 * mainClickEvent.
 */
using System;
using UnityEngine;

// Link to the Bluetooth controller; the Android side answers with messages sent to this object.
public class BlueToothManager : MonoBehaviour
{
    public static BlueToothManager instance;
    public string did = "";
    public event Action mainClickEvent;
    public event Action connectEvent;

    public static void Init()
    {
        if (instance == null)
        {
            instance = new GameObject("BlueToothManager").AddComponent<BlueToothManager>();
        }
    }

    public void ConnectBlue()
    {
        var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        player.GetStatic<AndroidJavaObject>("currentActivity").Call("connectBlueTooth", gameObject.name);
    }

    void OnConnected(string id)
    {
        // A non-empty did marks a connection that has already happened, so late subscribers can
        // tell that they missed the event.
        did = id;
        if (connectEvent != null)
        {
            connectEvent();
        }
    }

    void OnMainClick(string msg)
    {
        if (mainClickEvent != null)
        {
            mainClickEvent();
        }
    }
}
