/*
 * Main menu that routes to the other panels and keeps the Bluetooth click bound to the play button
 * while the menu has focus. Each panel handler drops that subscription through OnDisable before
 * opening its panel. Panels returning to the menu call Show, which subscribes the click again and
 * refocuses the menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class STCMainUI : MonoBehaviour
{
    public Button helpBtn;
    public Button playBtn;
    public Button achiveBtn;
    public Button timControlBtn;
    public Button movieBtn;
    public GameObject mask;
    public STCSplash splash;
    public STCHowToPlayPanel howToPlay;
    public STCTimeControlPanel timeControlPanel;
    public STCScorePanel achivePanel;
	public STCLevelSelectPage lvPage;
	public STCGame game;

	public STCQuitGame quitGame;

    public BlueToothUIConnect blueConnect;
    public BlueToothUIOpen blueOpen;

    public GameObject blueIcon;

    private bool isStarted = false;

    void Start()
    {
        isStarted = true;
        // This is assigned before the Show call below, so that first Show finds firstConnectEvent
        // set and skips the upload, leaving it to this callback.
        blueConnect.firstConnectEvent = () =>
        {
            UpLoadScore();
        };
      
        Show();
        helpBtn.onClick.AddListener(Handle_Help);
        timControlBtn.onClick.AddListener(Handle_timeControl);
        achiveBtn.onClick.AddListener(Handle_Archive);
        movieBtn.onClick.AddListener(Handle_Movie);
        playBtn.onClick.AddListener(() => {

            // haveBeenJoin becomes true the first time the level page shows, so only plays before
            // that go through the Bluetooth open panel.
            if (lvPage.haveBeenJoin)
            {
                gameObject.SetActive(false);
                lvPage.Show();


            }else{
                OnDisable();
			    blueOpen.Show();
            }

		});

        blueConnect.Init();
    }

    void UpLoadScore()
    {
        HTTPMng.instance.UploadScore(BlueToothManager.instance.did, () =>
        {

        });
    }

	void OnDisable()
	{
		BlueToothManager.instance.mainClickEvent -= HandleBlue;
	}
    void HandleBlue()
    {
        playBtn.onClick.Invoke();
    }

    /// <summary>
    /// Removes the handler before adding it, since Show also runs from Start after the splash
    /// showed the menu, keeping at most one subscription.
    /// </summary>
    public void Show()
    {
        BlueToothManager.instance.mainClickEvent -= HandleBlue;
        BlueToothManager.instance.mainClickEvent += HandleBlue;
        // isStarted stops Show calls made before Start from uploading.
        if (blueConnect.firstConnectEvent == null && isStarted)
        {
            UpLoadScore();
        }
        blueIcon.SetActive(true);
        gameObject.SetActive(true);
        JModel.Init();
        AudioManager.instance.PlayMusic("bg_main");
        mask.SetActive(false);
        ButtonControllers.instance.SetBtns(playBtn,achiveBtn,timControlBtn,helpBtn,movieBtn);
	    // Escape opens the quit dialog over the mask, and that dialog's close button calls Show
	    // again.
	    ButtonControllers.instance.OnEscape = () =>
	    {
	        OnDisable();
	        mask.SetActive(true);
	        quitGame.Show();
	    };
    }

    void Handle_Movie()
    {
        splash.Show();
        OnDisable();
    }

    void Handle_Help()
    {
        OnDisable();
        mask.SetActive(true);
        howToPlay.Show();
    }

    void Handle_timeControl()
    {

        OnDisable();
        mask.SetActive(true);
        timeControlPanel.Show();
    }

    void Handle_Archive()
    {
        OnDisable();
        mask.SetActive(true);
        achivePanel.Show();
    }

}
