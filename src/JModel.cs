using System;
using XUPorterJSON;

#if UNITY_EDITOR
using UnityEditor ;
#endif

using System.Collections;
using UnityEngine;

public class JModel
{
	public static int totalLevel = 50;

	public static int totalMagic;
	public static int rank;
	public static int lv1His;
	public static int lv2His;
	public static int lv3His;

	public static int lv = 1;
	public static int magic;
	public static int hp;
	public static JYDTZLevel kind;

	static Action ga;
	
	public static bool isUnLock(int lv )
	{
		return GetMaxLv() >= lv;
	}
        
	public static int GetStar( int lv )
	{
		return PlayerPrefs.GetInt( "lv"+ lv , 0 );
	}

    public static Hashtable GetStars()
    {
        Hashtable rst = new Hashtable();
        for(int i = 0; i < totalLevel; i++)
        {
            rst.Add((i+1).ToString(), GetStar(i + 1));
        }

        return rst;
    }

    public static void SaveStars(Hashtable rst)
    {
        for (int i = 0; i < totalLevel; i++)
        {
            string key = (i+1).ToString();
            
            if (rst.ContainsKey(key))
            {
                    int val = (int)(double)rst[key];
                    
                if (val > 0)
                {
                    SaveScore(i + 1, val, false);
                }
            }
        }
    }
    
	public static int GetMaxLv(  )
	{
		return PlayerPrefs.GetInt( "maxLv"  , 1 );
	}
       
	public static int GetNearLv(  )
	{
		return PlayerPrefs.GetInt( "nearLv"  , 1 );
	}
	public static void SaveNearLv( int lv  )
	{
		PlayerPrefs.SetInt("nearLv", lv );
	}
        
	public static void SaveScore( int lv , int score, bool uploadScore = true)
	{
		int oldScore = PlayerPrefs.GetInt( "lv"+ lv  , -1);

		score = Mathf.Max( score ,oldScore );
		PlayerPrefs.SetInt( "lv" + lv , score );

		int maxLv = PlayerPrefs.GetInt( "maxLv"  , 1 );

		maxLv = Mathf.Max( maxLv , lv + 1 );
		maxLv = Mathf.Min( maxLv , totalLevel  );
            
		PlayerPrefs.SetInt( "maxLv" , maxLv );
                if (uploadScore)
                {
                    HTTPMng.instance.UploadScore(BlueToothManager.instance.did, () =>
                    {
                        
                    });
                }
	}

	 public static bool isGuide()
	{
		return  PlayerPrefs.GetInt("guide"+kind , 0 )  == 0; 
	}

	public static void FinishGuide()
	{
		PlayerPrefs.SetInt("guide"+kind , 1 );
		PlayerPrefs.Save();
	}

	public static void Init()
	{
		totalMagic = PlayerPrefs.GetInt("totalMagic" , 0 );
		rank = PlayerPrefs.GetInt("rank" , 0 );
		lv1His = PlayerPrefs.GetInt("lv1His" , 0 );
		lv2His = PlayerPrefs.GetInt("lv2His" , 0 );
		lv3His = PlayerPrefs.GetInt("lv3His" , 0 );
	}



}
