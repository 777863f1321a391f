/*
 * Awake publishes a single instance. Screens hand it their buttons through SetBtns and can set
 * OnEscape, arrowClick and enterClick. Each frame, Update moves the focus index with the arrows,
 * then lets enterClick take Enter before clicking the focused button, then runs OnEscape.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Reads the TV remote: arrows move the focus over the given buttons, Enter clicks, Escape goes back.
public class ButtonControllers : MonoBehaviour
{
    public static ButtonControllers instance;
    public Action OnEscape;
    public Action<KeyCode> arrowClick;
    public Func<bool> enterClick;

    Button[] btns = new Button[0];
    int index;

    void Awake()
    {
        instance = this;
    }

    public void SetBtns(params Button[] btns)
    {
        this.btns = btns;
        // A new set always starts focus on its first button; with no buttons the selection is
        // cleared.
        index = 0;
        Focus();
    }

    void Focus()
    {
        if (btns.Length > 0)
        {
            btns[index].Select();
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    void Update()
    {
        foreach (var k in new[] { KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow })
        {
            if (Input.GetKeyDown(k))
            {
                var d = k == KeyCode.LeftArrow || k == KeyCode.UpArrow ? -1 : 1;
                // Up acts as Left and Down as Right; with 3 buttons at index 2, Right stays at 2,
                // and with none the index stays 0.
                index = Mathf.Clamp(index + d, 0, Mathf.Max(btns.Length - 1, 0));
                Focus();
                if (arrowClick != null)
                {
                    // Runs even when no buttons are set, which is how a screen that passes no
                    // buttons still hears the arrows.
                    arrowClick(k);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            // An enterClick returning true consumes Enter, so the focused button is not clicked.
            if ((enterClick == null || !enterClick()) && btns.Length > 0)
            {
                btns[index].onClick.Invoke();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) && OnEscape != null)
        {
            OnEscape();
        }
    }
}
