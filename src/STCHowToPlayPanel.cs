using UnityEngine;
using UnityEngine.UI;

// The help panel: its close button or Escape goes back to the main menu.
public class STCHowToPlayPanel : MonoBehaviour
{
    public Button closeBtn;
    public STCMainUI mainui;

    void Awake()
    {
        closeBtn.onClick.AddListener(Handle_Close);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        ButtonControllers.instance.SetBtns(closeBtn);
        ButtonControllers.instance.OnEscape = Handle_Close;
    }

    void Handle_Close()
    {
        mainui.Show();
        gameObject.SetActive(false);
    }
}
