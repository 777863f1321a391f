/*
 * Intro sequence shown at launch and from the menu's movie button. It fades pages in and out in
 * timed groups, then hands over to the main menu. Start also connects Bluetooth and wires the skip
 * button to Finish. Finish shows the menu, fades the splash and deactivates it, and deactivating
 * the object stops a still-running YieldShow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class STCSplash : MonoBehaviour
{
    public GameObject[] mng;
    public GameObject[] pages;
    public STCMainUI mainui;
    public AlphaAnimation aa;
    public Button btn;
    public GameObject Logo;
    public GameObject simulator;
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        BlueToothManager.Init();
		BlueToothManager.instance.ConnectBlue();
        simulator.SetActive(false);
        btn.onClick.AddListener(() =>
        {
            StartCoroutine(Finish());
        });
        Show();
    }

    public void Show()
    {
        ButtonControllers.instance.OnEscape = null;
        Logo.GetComponent<CanvasGroup>().alpha = 1;
        Logo.transform.localScale = Vector3.one;
        
        ButtonControllers.instance.SetBtns(btn);
        aa.isClock = true;
        aa.Play();
        gameObject.SetActive(true);
        StartCoroutine(YieldShow());
    }

    public IEnumerator YieldShow()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(false);
            // ShowOne plays this fade with isClock false and HideOne with isClock true.
            var ala = pages[i].AddComponent<AlphaAnimation>();
            ala.from = 1;
            ala.to = 0;
            ala.duration = 0.3f;
        }
        for (int i = 0; i < mng.Length; i++)
        {
            mng[i].SetActive(true);
        }


        List<int[]> map = new List<int[]>();
        map.Add(new  int[]{0,1,2});
        map.Add(new  int[]{3});
        map.Add(new  int[]{4});
        map.Add(new  int[]{5,6,7,8});



        AudioManager.instance.PlayMusic("bg_splash");
        yield return new WaitForSeconds(2 * 2);


        // This matches map's shape and gives the seconds to wait after each page: group 0 shows
        // pages 0, 1 and 2, waiting 2, 2 and 5 seconds, and then hides all three.
        List<int[]> delayMap = new List<int[]>();
        delayMap.Add(new int[] { 2, 2, 5 });
        delayMap.Add(new int[] { 6 });
        delayMap.Add(new int[] { 4 });
        delayMap.Add(new int[] { 6, 3, 11,3 });


        for (int i = 0; i < map.Count;i++)
        {
            for (int j = 0; j < map[i].Length;j++)
            {
                var index = map[i][j];
                ShowOne(index);
                yield return new WaitForSeconds(delayMap[i][j]);
            }
            for (int j = 0; j < map[i].Length; j++)
            {
                var index = map[i][j];
                
                // Each hide runs as its own coroutine, so the next group starts while these fade.
                StartCoroutine(HideOne(index));
            }
            
        }

        StartCoroutine( Finish());
    }
    IEnumerator Finish()
    {
        mainui.gameObject.SetActive(true);
        mainui.Show();


        aa.isClock = false;
        aa.Play();
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }

    void ShowOne(int index)
    {
        var go = pages[index];

        go.SetActive(true);

        var aa = go.GetComponent<AlphaAnimation>();
        aa.isClock = false;
        aa.Play();

        var tta = go.GetComponent<TTweenAnimation>();
        tta.Play();
    }

    IEnumerator HideOne(int index)
    {
        {
            var go = pages[index];
            var aa = go.GetComponent<AlphaAnimation>();
            aa.isClock = true;
            aa.Play();

            // The page is deactivated only after its fade has had time to run.
            yield return new WaitForSeconds(0.5f);
        }
        pages[index].SetActive(false);
    }
    void Update()
    {
    }
}
