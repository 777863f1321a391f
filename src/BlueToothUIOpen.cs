/*
 * Show activates the prompt, focuses its one button and sets Escape to return to the main menu.
 * The button, or a controller click heard only while the panel is enabled, hides both this panel
 * and the menu and then opens level select.
 */
using UnityEngine;
using UnityEngine.UI;

// Asks to switch the controller on before the first level select.
public class BlueToothUIOpen : MonoBehaviour
{
    public Button btn;
    public STCMainUI mainui;
    public STCLevelSelectPage lvPage;

    void Awake()
    {
        btn.onClick.AddListener(Open);
    }

    void OnEnable()
    {
        // Needs BlueToothManager.instance to exist before this panel is first enabled; OnDisable
        // unsubscribes, so clicks stop once the panel hides.
        BlueToothManager.instance.mainClickEvent += Open;
    }

    void OnDisable()
    {
        BlueToothManager.instance.mainClickEvent -= Open;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        ButtonControllers.instance.SetBtns(btn);
        ButtonControllers.instance.OnEscape = () =>
        {
            gameObject.SetActive(false);
            mainui.Show();
        };
    }

    void Open()
    {
        gameObject.SetActive(false);
        mainui.gameObject.SetActive(false);
        lvPage.Show();
    }
}
