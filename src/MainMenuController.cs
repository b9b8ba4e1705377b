/*
 * Drives the touch-controlled main menu. Start sizes the GUITextures relative to the screen.
 * LateUpdate then routes the first touch to the main-menu buttons or the back button, depending on
 * gameState. Play swaps the menu for the level-select object, and Back swaps it back.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	private Communicator stats;
	public GUITexture play;
	public GUITexture rate;
	public GUITexture moreGames;
	public GUITexture mainMenuGUI;
	public GameObject levels;
	public GUITexture backButton;
	/// <summary>
	/// 0 means the main menu is shown and 1 means the level-select screen is shown. It starts at 0
	/// by default and only the two handlers below change it.
	/// </summary>
	private int gameState;
	public GUITexture background;

	void Start () {
	
		stats = Communicator.GetInstance ();

		// Insets are divided from the current screen size, so the buttons keep the same proportion
		// of the screen at any resolution.
		play.pixelInset = new Rect (0, 0, Screen.width / 4.8192f, Screen.height / 6.751f);
		rate.pixelInset = new Rect (0, 0, Screen.width / 4.8192f, Screen.height / 6.751f);
		moreGames.pixelInset = new Rect (0, 0, Screen.width / 4.8192f, Screen.height / 6.751f);
		mainMenuGUI.pixelInset = new Rect (0, 0, Screen.width / 5.1063f, Screen.height / 1.28f);

		if (stats.saveGame.isInappDone)
		{
		}

		// Both sides use Screen.width, so the back button stays square whatever the aspect ratio.
		backButton.pixelInset = new Rect (0, 0, Screen.width / 15f, Screen.width / 15f);
		background.pixelInset = new Rect (0, 0, Screen.width, Screen.height);

	}

	void Update () {

	}

	void LateUpdate()
	{
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			Application.Quit();
		}

		// Only touch 0 is examined; other simultaneous touches are ignored.
		if (Input.touchCount > 0)
		{
			if (gameState == 0)
			{
				MainMenuButtonActive();
			}

			if (gameState == 1)
			{
				BackButtonActive();
			}
		}
	}

	void MainMenuButtonActive()
	{
		// Each button reacts only in the Began phase, so a held finger fires once rather than
		// every frame.
		if (play.HitTest (Input.GetTouch (0).position))
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				play.gameObject.SetActive(false);
				levels.SetActive(true);
				backButton.gameObject.SetActive(true);
				mainMenuGUI.gameObject.SetActive(false);
				gameState = 1;
			}
		}

		if (rate.HitTest (Input.GetTouch (0).position))
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.carparkinggame");
			}
		}
		
		if (moreGames.HitTest (Input.GetTouch (0).position))
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
			}
		}
	}

	void BackButtonActive()
	{
		if (backButton.HitTest (Input.GetTouch (0).position))
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				play.gameObject.SetActive(true);
				levels.SetActive(false);
				backButton.gameObject.SetActive(false);
				mainMenuGUI.gameObject.SetActive(true);
				gameState = 0;
			}
		}
	}

	/// <summary>
	/// Public with no caller here; opens the privacy policy page in the platform browser.
	/// </summary>
	public void Policy()
	{
		Application.OpenURL("http://gamestudio.example/p/privacy-policy.html");
	}
}
