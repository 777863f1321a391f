/*
 * Achievement grid. Awake builds one cell per level in three columns, and Show marks each level
 * with a star as finished, swaps its art and counts them. On TV builds, arrow keys move a
 * highlight through the grid, and sx 3 stands for the close button. HideSelect clears the old
 * highlight before each move, and ShowSelect draws the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class STCScorePanel : MonoBehaviour
{
    public Button close;
    public STCMainUI mainui;

    public GameObject prefab;
    public RectTransform content;

    public Text lb_total;
    public Text lb_cur;
    public Vector2 startPos;
    public Vector2 gap;
    public ScrollRect list;

	void Awake()
	{
        close.onClick.AddListener(Handle_Close);

	    for (int i = 0; i < JModel.totalLevel; ++i)
	    {
            // Cell i sits at row i/3, column i%3; i = 7 gives row 2, column 1, at startPos +
            // (gap.x, 2*gap.y).
            var row = i / 3;
            var column = i % 3;

            var cell = GameObject.Instantiate(prefab,content);
	        items.Add(cell);
            cell.SetActive(true);

	        var t = cell.transform as RectTransform;
            t.anchoredPosition = new Vector2(column*gap.x,row*gap.y) + startPos;
	    }

	    content.sizeDelta = new Vector2(300, -(JModel.totalLevel / 3) * gap.y - startPos.y + 250);
    }

    public void Show()
    {
        ButtonControllers.instance.OnEscape = () =>
        {
            Handle_Close();
        };
        gameObject.SetActive(true);
        ButtonControllers.instance.SetBtns();

        lb_total.text ="" + JModel.totalLevel;
        var cur = 0;

        for (var i = 0; i < JModel.totalLevel; i++)
        {
            var cell = items[i];
            // One star counts as finished; finished cells get the play art and a name image, the
            // others the achievement icon.
            bool finishedLevel = JModel.GetStar(i + 1) >= 1;

            cell.transform.Find("A1").gameObject.SetActive(!finishedLevel);
            cell.transform.Find("A2").gameObject.SetActive(finishedLevel);


            var icon = cell.transform.Find("Icon").GetComponent<Image>();
            var path = finishedLevel ? "play/L" + JALG.EncodeNum(i + 1) : "achive/s" +JALG.EncodeNum(i+1);
            icon.sprite = Resources.Load<Sprite>(path);
            icon.SetNativeSize();

            var name = cell.transform.Find("Name").GetComponent<Image>();
            name.gameObject.SetActive(finishedLevel);
            if (finishedLevel)
            {
                cur += 1;
                name.sprite = Resources.Load<Sprite>("play/L" + JALG.EncodeNum(i + 1) + "_t");
                name.SetNativeSize();
            }

        }
        lb_cur.text= cur + "/"; 


        if (JALG.isTV())
        {
            list.movementType = ScrollRect.MovementType.Clamped;
            // Reopening after leaving from the close button starts on column 0 again.
            if (sx == 3)
            {
                sx = 0;
            }
            ShowSelect();
            ButtonControllers.instance.arrowClick += (KeyCode c) =>
            {
                HideSelect();

                if (c == KeyCode.DownArrow)
                {
                    sy += 1;
                }
                else if (c == KeyCode.RightArrow)
                {
                    sx += 1;
                    // Min(sx, lastColumn) is below sx only when sx has passed the last filled
                    // column, so Right from the final cell jumps to close: with 8 levels the last
                    // row is 2 and its last column is 1, and Right from column 1 gives sx 3.
                    if (sy == (JModel.totalLevel - 1) / 3 && sx > Mathf.Min(sx, (JModel.totalLevel - 1) % 3))
                    {
                        sx = 3;
                    }
                }
                else if (c == KeyCode.LeftArrow)
                {
                    sx -= 1;
                }
                else if (c == KeyCode.UpArrow)
                {
                    sy -= 1;
                }
                sy = Mathf.Clamp(sy, 0, (JModel.totalLevel - 1) / 3);
                sx = Mathf.Min(3, sx);
                // Left past column 0 wraps to column 2 of the row above, or stays at 0 on the
                // first row.
                if (sx < 0)
                {
                    if (sy > 0)
                    {
                        sy -= 1;
                        sx = 2;
                    }
                    else
                    {
                        sx = 0;
                    }
                }

                // Keeps a short last row on a filled cell, e.g. Left from close gives 2, which
                // becomes 1 with 8 levels.
                if (sy == (JModel.totalLevel - 1) / 3 && sx <= 2)
                {
                    sx = Mathf.Min(sx, (JModel.totalLevel - 1) % 3);
                }
                
                ShowSelect();
            };
        }
    }
    void ShowSelect()
    {
        if (sx == 3)
        {
            ButtonControllers.instance.SetBtns(close);
        }
        else
        {
            var index = sy * 3 + sx;
            content.GetChild(index).Find("Select").gameObject.SetActive(true);

            // Shifts content by -sy*gap.y so the selected row lands where row 0 sits unscrolled.
            content.anchoredPosition = new Vector2(0, -sy * gap.y);
        }
    }

    void HideSelect()
    {
        if (sx == 3)
        {
            ButtonControllers.instance.SetBtns();
        }
        else
        {
            var index = sy * 3 + sx;
            items[index].transform.Find("Select").gameObject.SetActive(false);
        }
    }
    int sx = 0;
    int sy = 0;

    void Handle_Close()
    {
        ButtonControllers.instance.arrowClick = null;
        mainui.Show();
        gameObject.SetActive(false);
    }

    List<GameObject> items = new List<GameObject>();
}
