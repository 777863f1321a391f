using System;
using UnityEngine;

// Notice shown on each controller connection; the first one also runs firstConnectEvent.
public class BlueToothUIConnect : MonoBehaviour
{
    public Action firstConnectEvent;

    public void Init()
    {
        BlueToothManager.instance.connectEvent += Connected;
        // The controller may have connected before Init.
        if (BlueToothManager.instance.did != "")
        {
            Connected();
        }
    }

    void Connected()
    {
        var e = firstConnectEvent;
        firstConnectEvent = null;
        if (e != null)
        {
            e();
        }
        gameObject.SetActive(true);
        AnimationTool.HideObjectWithAlpha(gameObject, 2f);
    }
}
