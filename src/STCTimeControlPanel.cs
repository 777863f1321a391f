/*
 * Time limit picker. Each of the four buttons turns on its matching toggle and registers a limit
 * of -1, 15, 30 or 60 with JTimeControl, and the expiry callback opens the time-over panel. Start
 * registers -1 before any choice is made.
 */
using UnityEngine;
using UnityEngine.UI;

public class STCTimeControlPanel : MonoBehaviour
{
    public Button ball;
    public Button b15;
    public Button b30;
    public Button b60;

    public Button close;
    public ToggleGroup tgroup;

    public Toggle tall;
    public Toggle t15;
    public Toggle t30;
    public Toggle t60;
    public STCMainUI mainui;

    public STCTimeOver timeover;
    void Start()
    {
        close.onClick.AddListener(Handle_Close);
        ball.onClick.AddListener(Handle_BAll);
        b15.onClick.AddListener(Handle_B15);
        b30.onClick.AddListener(Handle_B30);
        b60.onClick.AddListener(Handle_B60);

        SetTime(-1);
    }

    public void Show()
    {
        gameObject.SetActive(true);

        ButtonControllers.instance.SetBtns(ball, b15, b30, b60, close);
        ButtonControllers.instance.OnEscape = () =>
        {
            Handle_Close();
        };
    }

    void Handle_Close()
    {
        mainui.Show();
        gameObject.SetActive(false);
    }

    void Handle_BAll()
    {
        tall.isOn = true;
        SetTime(-1);
    }
    void Handle_B15()
    {
        t15.isOn = true;
        SetTime(15);
    }
    void Handle_B30()
    {
        t30.isOn = true;
        SetTime(30);
    }
    void Handle_B60()
    {
        t60.isOn = true;
        SetTime(60);
    }

    /// <summary>
    /// The button's S child mirrors its toggle's state.
    /// </summary>
    void UpdateButtonToggle(Toggle t, Button b)
    {
        b.transform.Find("S").gameObject.SetActive(t.isOn);
    }
    void SetTime(float time)
    {

        // All four markers are refreshed, not just the chosen one, so a previous choice whose
        // toggle is now off loses its marker.
        UpdateButtonToggle(tall, ball);
        UpdateButtonToggle(t15, b15);
        UpdateButtonToggle(t30, b30);
        UpdateButtonToggle(t60, b60);

        JTimeControl.instance.Register(time, () =>
        {
            timeover.Show();
        });
    }
}
