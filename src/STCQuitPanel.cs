/*
 * In-game quit dialog. Quit hides it, reopens the main menu and finishes the game. Close, or
 * Escape, hides it and runs the callback that Show stored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class STCQuitPanel : MonoBehaviour
{
    public Button quitBtn;
    public Button closeBtn;

    public STCMainUI mainui;
    public STCGame game;

    void Start()
    {
        quitBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            mainui.Show();
            game.Finish();
        });

        closeBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            // cb may be null when Show was given none.
            if (cb != null)
            {
                cb();
            }
        });
    }

    System.Action cb;
    public void Show(System.Action cb)
    {
        ButtonControllers.instance.OnEscape = OnEscape;
        gameObject.SetActive(true);
        this.cb = cb;
        ButtonControllers.instance.SetBtns(closeBtn,quitBtn);
    }

    void OnEscape()
    {
        closeBtn.onClick.Invoke();
    }

    void Update()
    {
    }

}
