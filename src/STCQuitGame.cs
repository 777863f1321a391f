/*
 * Exit confirmation: Escape while shown quits the application, and the close button hides the
 * dialog and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class STCQuitGame : MonoBehaviour
{
	public STCMainUI mainui;
	public Button closeBtn;

	public void Show()
	{
		gameObject.SetActive(true);
		ButtonControllers.instance.SetBtns(closeBtn);
		ButtonControllers.instance.OnEscape = ()=>{
	        Application.Quit();
			Debug.Log("quit");
		};
	}

	void Start()
	{


		closeBtn.onClick.AddListener(()=>{
			gameObject.SetActive(false);
			mainui.Show();
		});
	}
}
