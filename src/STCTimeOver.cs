/*
 * Shown when the chosen time limit runs out; its close button, also triggered by Escape, quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;

public class STCTimeOver : MonoBehaviour
{
    public Button closeBtn;

    public void Show()
    {
        ButtonControllers.instance.OnEscape = () =>
        {
            closeBtn.onClick.Invoke();
        };

        gameObject.SetActive(true);
        ButtonControllers.instance.SetBtns(closeBtn);

    }

    void Start()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Application.Quit();
        });
    }
}
