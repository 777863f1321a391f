/*
 * Play loads the level prefab, numbers its blocks from 1 and takes over the remote: Left/Right
 * move sel, Up/Down change put[sel], and Enter runs Check. Check resets every wrong place and
 * counts a failure; on a full match it shows the shapes, releases the remote, saves a score and,
 * after two seconds, returns to level select. Escape clears the handlers and opens the quit panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

// Plays a level: Left/Right pick a numbered place, Up/Down the block put there, Enter checks.
public class STCGame : MonoBehaviour
{
    public GAScene scene;
    public STCLevelSelectPage lvPage;
    public STCQuitPanel quitPanel;

    GameObject level;
    GAShap[] shaps;
    // Block type put on each place, 0 for none.
    int[] put;
    int sel;
    int failed;

    void OnEnable()
    {
        BlueToothManager.instance.mainClickEvent += HandleBlue;
    }

    void OnDisable()
    {
        BlueToothManager.instance.mainClickEvent -= HandleBlue;
    }

    void HandleBlue()
    {
        // Checks only while the level holds the remote.
        if (ButtonControllers.instance.enterClick == Check)
        {
            Check();
        }
    }

    public void Play(int lv)
    {
        JModel.lv = lv;
        JModel.SaveNearLv(lv);
        gameObject.SetActive(true);
        // Copies the prefab registered under the encoded level name into the scene; Finish
        // destroys the copy.
        level = Instantiate(Resources.Load<GameObject>("Game/L" + JALG.EncodeNum(lv)), scene.transform);
        shaps = level.GetComponentsInChildren<GAShap>();
        put = new int[shaps.Length];
        sel = 0;
        failed = 0;
        for (int i = 0; i < shaps.Length; i++)
        {
            // Places are numbered from 1 in the order GetComponentsInChildren returns the blocks.
            shaps[i].CreateNum(i + 1);
            shaps[i].UpdateNum(i + 1);
            shaps[i].ShowNum();
        }
        AudioManager.instance.PlayMusic("bg_game");
        TakeRemote();
    }

    void TakeRemote()
    {
        var bc = ButtonControllers.instance;
        // Passing no buttons clears the focus, so Enter always reaches Check and arrows only reach
        // arrowClick.
        bc.SetBtns();
        bc.enterClick = Check;
        bc.OnEscape = () =>
        {
            bc.arrowClick = null;
            bc.enterClick = null;
            // TakeRemote is passed to the quit panel; calling it reinstalls all three handlers and
            // the focus.
            quitPanel.Show(TakeRemote);
        };
        bc.arrowClick = (KeyCode kc) =>
        {
            if (kc == KeyCode.LeftArrow || kc == KeyCode.RightArrow)
            {
                // Stays within the blocks: at place 0, Left keeps sel at 0.
                sel = Mathf.Clamp(sel + (kc == KeyCode.LeftArrow ? -1 : 1), 0, shaps.Length - 1);
            }
            else
            {
                // The block type stays between 0 (none) and 7, one less than the eight shapes, and
                // ShowTmp previews the choice.
                put[sel] = Mathf.Clamp(put[sel] + (kc == KeyCode.UpArrow ? 1 : -1), 0, scene.shapes.Length - 1);
                shaps[sel].ShowTmp(put[sel]);
            }
            Select();
        };
        Select();
    }

    void Select()
    {
        EventSystem.current.SetSelectedGameObject(shaps[sel].numObj);
    }

    bool Check()
    {
        var win = true;
        for (int i = 0; i < shaps.Length; i++)
        {
            if (put[i] != shaps[i].type)
            {
                win = false;
                // Only wrong places are cleared back to none; correct ones keep their blocks for
                // the next try.
                put[i] = 0;
                shaps[i].ShowNum();
                shaps[i].ShowResult(false);
            }
        }
        if (!win)
        {
            failed++;
            // Returns true either way, so ButtonControllers never also clicks a button.
            return true;
        }
        foreach (var s in shaps)
        {
            s.ShowShape();
        }
        var bc = ButtonControllers.instance;
        bc.arrowClick = null;
        bc.enterClick = null;
        bc.OnEscape = null;
        // Stars are 3 minus the failed checks, never below 1: no failures give 3, one gives 2, and
        // two or more give 1.
        JModel.SaveScore(JModel.lv, Mathf.Max(3 - failed, 1));
        StartCoroutine(Won());
        return true;
    }

    IEnumerator Won()
    {
        yield return new WaitForSeconds(2);
        Finish();
        lvPage.Show();
    }

    public void Finish()
    {
        ButtonControllers.instance.arrowClick = null;
        ButtonControllers.instance.enterClick = null;
        Destroy(level);
        gameObject.SetActive(false);
    }
}
