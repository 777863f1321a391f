/*
 * Shows a carousel of level slots and starts the chosen level. The seven slot objects in items sit
 * at positions captured in Awake. When selectLevel changes, ShowSelect rotates the list by one,
 * tweens the slots to their new positions and refills every slot so the centre slot shows
 * selectLevel. Arrow keys, the Bluetooth click event, pointer drags and slot clicks all feed
 * selectLevel or PlayClick, while rowSelect decides whether arrows move the carousel or focus the
 * close button. Show installs the arrow, enter and Escape handlers, and Hide clears the arrow and
 * enter ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class STCLevelSelectPage : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool haveBeenJoin = false;
    public Button close;
    public STCMainUI mainui;
    public Vector2 startPos;
    public Vector2 gap;
    
    public STCGame game;
    

    /// <summary>
    /// Slot objects in on-screen order; index 3 is the centre slot, and ShowSelect reads indexes 0
    /// to 6, so seven entries are expected.
    /// </summary>
    public List<GameObject> items  = new List<GameObject>();
    /// <summary>
    /// Fixed slot positions taken from the initial layout; the items list rotates but pos[i] always
    /// stays the spot for index i.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();
    private int selectLevel;

    //0 关闭按钮 1 关卡选择条
    private int rowSelect = 1;

    private bool isDrag;
    private float dragX;

    /// <summary>
    /// Time of the last accepted carousel move; -1 lets the first move through.
    /// </summary>
    private float lastMoveTime = -1;

	void Awake()
	{
	    for(int i = 0;i < items.Count;i++)
	    {
	        pos.Add(items[i].transform.GetComponent<RectTransform>().anchoredPosition);
            var t = items[i];
	        // The lambda reads t.name when clicked, not now, so it gets the level ShowSelect last
	        // wrote into the name: "LvPrefab" is 8 characters, and "LvPrefab12" gives 12.
	        items[i].GetComponent<Button>().onClick.AddListener(()=> {
	            PlayClick(int.Parse(t.name.Substring(8)));
	        });
	    }
	    close.onClick.AddListener(Handle_Close);

	}

    void OnEnable()
    {
		BlueToothManager.instance.mainClickEvent += HandleBlue;
    }
    void OnDisable()
    {
		BlueToothManager.instance.mainClickEvent -= HandleBlue;
    }
	/// <summary>
	/// Clicks whatever level the centre slot holds, which plays only while the level row has focus.
	/// </summary>
	void HandleBlue()
    {
        items[3].GetComponent<Button>().onClick.Invoke();
    }
    void Handle_Close()
    {
        Hide();
        mainui.Show();
    }

	/// <summary>
	/// Clears the arrow and enter handlers so keys stop reaching this page while it is hidden.
	/// </summary>
	public void Hide()
	{
        gameObject.SetActive(false);
	    ButtonControllers.instance.arrowClick = null;
	    ButtonControllers.instance.enterClick = null;
	}

    private bool PlayClick()
    {
        return PlayClick(-1);
    }

    /// <summary>
    /// A clickedLevel above 0 comes from a clicked slot; otherwise the arrow-selected level
    /// is played. Returns true whenever the level row has focus, even if the level is beyond
    /// GetMaxLv and nothing starts.
    /// </summary>
    private bool PlayClick(int clickedLevel)
    {
        if (rowSelect == 1)
        {
            var level = selectLevel;
            if (clickedLevel > 0)
            {
                level = clickedLevel;
            }
            if (level <= JModel.GetMaxLv())
            {

                Hide();
                game.Play(level);
            }
            return true;
        }
        return false;
    }

    public void Show()
    {
        ButtonControllers.instance.OnEscape = () =>
        {
            Handle_Close();
        };
        haveBeenJoin = true;
        selectLevel = JModel.GetNearLv();

	    rowSelect = 1;

        ButtonControllers.instance.SetBtns();
        ButtonControllers.instance.enterClick = PlayClick;
        gameObject.SetActive(true);

        // prevSelect equals selectLevel here, so nothing rotates, but the slots are refilled and
        // lastMoveTime is set, which ignores a move within about 0.31 seconds of opening.
        ShowSelect(selectLevel);
        
        ButtonControllers.instance.arrowClick = (KeyCode kc) =>
        {
            var prevSelect = selectLevel;

            if (kc == KeyCode.RightArrow && rowSelect == 1)
            {
                selectLevel += 1;
            }
            else if(kc == KeyCode.LeftArrow && rowSelect == 1)
            {
                selectLevel -= 1;
            }
            else if (kc == KeyCode.UpArrow)
            {
                rowSelect = 0;
            }
            else if (kc == KeyCode.DownArrow)
            {
                rowSelect = 1;
            }
            // At either end the clamp returns the old value, so ShowSelect sees no change and
            // refills the slots without rotating.
            selectLevel = Mathf.Clamp(selectLevel, 1, JModel.totalLevel);


            ShowSelect(prevSelect);
        };
    }

    const float slideTime = 0.3f;
    void ShowSelect(int prevSelect)
    {

        if (rowSelect == 0)
        {
            ButtonControllers.instance.SetBtns(close);
        }
        else
        {
            // A move arriving before the previous slide has finished is dropped by putting
            // selectLevel back, so the list never rotates twice during one tween.
            if (lastMoveTime > 0 && Time.time - lastMoveTime < slideTime + 0.01f)
            {
                selectLevel = prevSelect;
                return;
            }
            lastMoveTime = Time.time;
            ButtonControllers.instance.SetBtns();

            // Moving to a higher level shifts every slot one place left: the old leftmost slot
            // becomes index 6 and snaps to pos[6] without a tween, and the other six slide to
            // their new positions.
            if (selectLevel > prevSelect)
            {
                var first = items[0];
                items.RemoveAt(0);
                items.Add(first);
                for (var i = 0; i < items.Count - 1; i++)
                {
                    LeanTween.move(items[i].transform as RectTransform, pos[i], slideTime);
                }
                (items[6].transform as RectTransform).anchoredPosition = pos[6];
            }
            else if (selectLevel < prevSelect)
            {
                var last = items[items.Count - 1];
                items.RemoveAt(items.Count - 1);
                items.Insert(0, last);

                for (var i = 1; i < items.Count; i++)
                {
                    LeanTween.move(items[i].transform as RectTransform, pos[i], slideTime);
                }
                (items[0].transform as RectTransform).anchoredPosition = pos[0];
            }
        
            // Among the slots, this leaves the order 0, 6, 1, 5, 2, 4, 3, so the outer slots come
            // first and the centre slot is drawn on top of its neighbours.
            for (var i = 0;i < 4;i++)
            {
                items[i].transform.SetSiblingIndex(i);
            }
            for (var i = 4; i < 7; i++)
            {
                items[i].transform.SetSiblingIndex(7-i);
            }

            for (var i = 0; i < items.Count; i++)
            {
                // Slot i shows selectLevel - 3 + i: with selectLevel 5 the slots show 2 to 8, and
                // slots outside 1..totalLevel are hidden.
                var curLevel = selectLevel - 3 + i;

                var item = items[i];
                    item.name = "LvPrefab"+curLevel;
                if (curLevel < 1 || curLevel > JModel.totalLevel)
                {
                    item.SetActive(false);
                }
                else
                {
                    item.SetActive(true);
                    var icon = item.transform.Find("Icon").GetComponent<Image>();
                    var path = "achive/s" + JALG.EncodeNum(curLevel);
                    icon.sprite = Resources.Load<Sprite>(path);
                    icon.SetNativeSize();

                    var unlocked = JModel.isUnLock(curLevel);
                    icon.gameObject.SetActive(unlocked);
                    item.transform.Find("Lock").gameObject.SetActive(!unlocked);
                    item.transform.Find("UnLock").gameObject.SetActive(unlocked);


                    if (unlocked)
                    {
                        item.transform.Find("UnLock/LevelLabel").GetComponent<Text>().text = curLevel.ToString();
                        var star = JModel.GetStar(curLevel);
                        for (var j = 0; j < 3; j++)
                        {
                            // Stars fill from Star2 downward: 1 star shows Star2, and 3 stars show
                            // Star2, Star1 and Star0.
                            item.transform.Find("UnLock/Star" + (3 - 1 - j)).gameObject.SetActive(star >= j + 1);
                        }
                        

                    }
                    else
                    {
                        item.transform.Find("Lock/LevelLabel").GetComponent<Text>().text = curLevel.ToString();
                    }
                }
            }
        }
    }

    public  void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
        dragX = 0;
    }

    public  void OnDrag(PointerEventData eventData)
    {
        var delta = eventData.delta.x;
        if (isDrag)
        {
            // The drag only nudges the centre slot, at half the pointer's speed.
            var center = items[3].transform as RectTransform;
            var pos = center.anchoredPosition;
            // The drag moves the centre slot at half speed and accumulates in dragX.
            pos.x += delta * 0.5f;
            dragX += delta * 0.5f;
            center.anchoredPosition = pos;

            // Half-speed tracking means the pointer must travel more than 200 units before a drag
            // changes the level; dragging right selects the previous level.
            if (Mathf.Abs(dragX) > 100)
            {
                var prevSelect = selectLevel;
                if (dragX > 0)
                {
                    selectLevel--;
                }
                else
                {
                    selectLevel++;
                }
                selectLevel = Mathf.Clamp(selectLevel, 1, JModel.totalLevel);
                ShowSelect(prevSelect);
                // Snaps the dragged slot back, and clearing isDrag ignores the rest of this drag
                // so that one drag moves at most one step.
                center.anchoredPosition = this.pos[3];
                isDrag = false;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            // A drag released below the threshold slides the centre slot back to its place.
            LeanTween.move(items[3].transform as RectTransform, pos[3], slideTime);
        }
        isDrag = false;
    }
};
