/*
 * Static helpers keyed to the difficulty in JModel.kind: the number of distinct block types to
 * draw, the trial time, and random index swaps. There is also a cached Android UI-mode query and
 * two-digit number formatting. GetRandoms draws values without repetition for both the block
 * choice and the swaps.
 */
using UnityEngine;
using XUPorterJSON;

/*
 * 游戏相关各种算法函数等杂
 * 自定义的方法都放在此处，除非使用量比较多的情况
 */

public class JALG
{
    /// <summary>
    /// -2 means not yet queried, so the Android call runs once and its result is cached.
    /// </summary>
    static int uiModeType = -2;

    /// <summary>
    /// 是否是大屏幕，如果是返回True
    /// </summary>
    /// <returns></returns>
    public static bool isTV()
    {
        if (uiModeType == -2)
        {
            uiModeType = GetUIModeType();
        }

        if (uiModeType == 4) return true;
        return false;

    }

    /// <summary>
    /// 安卓代码得到平板类型
    /// 0， null
    /// 1,UI_MODE_TYPE_NORMAL
    /// 2,UI_MODE_TYPE_DESK
    /// 3,UI_MODE_TYPE_CAR
    /// 4,UI_MODE_TYPE_TELEVISION
    /// 5,UI_MODE_TYPE_APPLIANCE
    /// 6,UI_MODE_TYPE_WATCH
    /// </summary>
    /// <returns></returns>
    static int GetUIModeType()
    {
        // Reads UiModeManager's current mode type through the Unity player activity via JNI, which
        // works only on Android.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject Appcontext = obj_Activity.Call<AndroidJavaObject>("getSystemService", "uimode");
        int newDeviceType = Appcontext.Call<int>("getCurrentModeType");
        return newDeviceType;
    }

    /// <summary>
    /// Pads single digits, so 7 gives "07" and 12 gives "12".
    /// </summary>
    public static string EncodeNum(int i)
    {
        if (i < 10)
        {
            return "0" + i;
        }

        return i.ToString();
    }

    /// <summary>
    /// 根据难度获取积木类型
    /// </summary>
    /// <returns></returns>
    public static int[] GetBlockTypes()
    {
        // LV1 draws 3 of the five types and LV2 draws 4; any other level draws all 5 in random
        // order.
        if (JModel.kind == JYDTZLevel.LV1)
        {
            return GetRandoms(new int[] { 0,1,2,3,4 },3);
        }
        else if(JModel.kind == JYDTZLevel.LV2)
        {
            return GetRandoms(new int[] { 0,1,2,3,4 },4);
        }
        else
        {
            return GetRandoms(new int[] { 0, 1, 2, 3, 4 }, 5);
        }
    }

    /// <summary>
    /// 根据难度获取试验时间
    /// </summary>
    /// <returns></returns>
    public static int GetTime()
    {
        if (JModel.kind ==  JYDTZLevel.LV1)
        {
            //10秒
            return 10;
        }
        else
        {
            return 8;
        }
    }

    /// <summary>
    /// 根据难度获取调换列表
    /// </summary>
    /// <returns></returns>
    public static System.Collections.Generic.List<JSwitchItem> GetSwitchs(int bonusLength)
    {
        System.Collections.Generic.List<JSwitchItem> rst = new System.Collections.Generic.List<JSwitchItem>();
        System.Collections.Generic.List<int> srcs = new System.Collections.Generic.List<int>();
        for(int i = 0; i < bonusLength; i++)
        {
            srcs.Add(i);
        }

        // LV1 returns an empty list. LV2 makes 0 to 2 swaps and other levels 1 to 3, because the
        // upper bound of int Random.Range is exclusive. Each swap uses two different indexes, but
        // separate swaps may repeat, and bonusLength must be at least 2 whenever a swap is made.
        if (JModel.kind == JYDTZLevel.LV1)
        {
            return rst;
        }
        else
        {
            int count = 0;
            if (JModel.kind == JYDTZLevel.LV2)
            {
                count = Random.Range(0, 3);
            }
            else
            {
                count = Random.Range(1, 4);
            }
            
            for(int i = 0;i< count;i++)
            {
                int[] tos = GetRandoms(srcs.ToArray(), 2);
                rst.Add(new JSwitchItem() { from = tos[0], to = tos[1] });
            }

            return rst;
        }
    }

    /// <summary>
    /// 从src数组中随机出count个值，不重复
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    static int[] GetRandoms(int[] src,int count)
    {
        System.Collections.Generic.List<int> srcs = new System.Collections.Generic.List<int>(src);
        int[] rst = new int[count];
        for(int i = 0;i< count;i++)
        {
            int rt = Random.Range(0, srcs.Count);
            rst[i] = srcs[rt];
            srcs.RemoveAt(rt);
        }

        return rst;

    }

   

}
