using UnityEngine;

/// <summary>
/// The main menu scene: it builds the menu buttons, sets up ads, keeps the sound preference, and
/// leaves the chosen mode in static fields for the next scene.
/// </summary>
public class mainmenu : MonoBehaviour
{
	public string 	levelName;
	
	public UIToolkit toolkit;
	
	/// <summary>
	/// Static so these values outlive Application.LoadLevel.
	/// </summary>
	public static int playerCount;
	public static bool soundEnable = true;
	
	public static bool isSkillzGame = false;
	
	public UIButtonWithText player1Button;
	public UIButtonWithText player2Button;
	public UIButtonWithText multiPlayerButton;
	public UIButtonWithText ratingButton;
	public UIButtonWithText moreGamesButton;
	public UIButtonWithText quitButton;
	
	public UIToggleButton soundButton;
	
	void	Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AppLift.AppBrain.Init();
		}
		
		// Forces landscape, starts a top-left banner, and caches an interstitial if none is cached
		// yet.
		Screen.orientation = ScreenOrientation.Landscape;
		
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, AdMobAdPlacement.TopLeft);
		
		ChartBoostAndroid.init ("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE",true);
        ChartBoostAndroid.onStart();
        if (!ChartBoostAndroid.hasCachedInterstitial(null))
        {
            ChartBoostAndroid.cacheInterstitial(null);
        }
    }

    void	OnDestroy()
	{
		// Removes the banner so it does not stay on screen after the menu is gone.
		AdMobAndroid.destroyBanner();
	}

	// Use this for initialization
	void Start () 
	{
		multiPlayerButton 	= Utils.CreateButton("multiplayer.png", 		"multiplayer_down.png", 	400, 	25, 295, 75, null, string.Empty, onTouchUp);
		player2Button 		= Utils.CreateButton("play.png", 		"play_down.png", 	400, 105, 295, 75, null, string.Empty, onTouchUp);
		player1Button 		= Utils.CreateButton("practice.png", 		"practice_down.png",	400, 185, 295, 75, null, string.Empty, onTouchUp);
		moreGamesButton 	= Utils.CreateButton("moregames.png", 	"moregames_down.png", 	400, 265, 295, 75, null, string.Empty, onTouchUp);
			
		ratingButton 		= Utils.CreateButton("rate.png", 		"rate_down.png", 		552, 380, 143, 73, null, string.Empty, onTouchUp);
		quitButton 			= Utils.CreateButton("exit.png", 		"exit_down.png", 		400, 380, 143, 73, null, string.Empty, onTouchUp);
		
		soundButton = Utils.CreateToggleButton("soundon.png", "soundoff.png", "soundoff_down.png", 704, 384, 65, 69, onToggleEvent);
		
		// A stored value other than 0 means sound on; with no stored key the static default is
		// kept.
		if (PlayerPrefs.HasKey("soundEnable"))
		{
			soundEnable = PlayerPrefs.GetInt("soundEnable") != 0;
		}
		
		// The toggle's selected state means sound off.
		soundButton.selected = !soundEnable;
	}

	// Update is called once per frame
	void Update()
	{
		// On Android the back key shows an interstitial instead of leaving the menu.
		if(Input.GetKeyUp(KeyCode.Escape) &&
			Application.platform == RuntimePlatform.Android)
		{
			AppLift.AppBrain.GetAds().MaybeShowInterstitial(true);
		}
	}
	
	void OnGUI()
	{
		
	}
	
	private void onToggleEvent(UIToggleButton button, bool toggle)
	{
		// Stores the setting as 1 or 0 so Start can restore it next time.
		soundEnable = !soundButton.selected;
		
		PlayerPrefs.SetInt("soundEnable", soundEnable ? 1 : 0);
	}
	
	private void onTouchUp(UIButton button)
	{
		if (button == player1Button)
		{
			isSkillzGame = false;
			playerCount = 1;
			Application.LoadLevel(levelName);
		}
		else if (button == player2Button)
		{
			isSkillzGame = false;
			playerCount = 2;
			Application.LoadLevel(levelName);
		}
		else if (button == multiPlayerButton)
		{
			Application.LoadLevel("beforeSkillzLevel");
			isSkillzGame = true;
			
			playerCount = 1;
			Skillz.StartSkillzActivity();
		}
		else if (button == ratingButton)
		{
			Application.OpenURL("market://details?id=com.example.bowling");
		}
		else if (button == moreGamesButton)
		{
			Application.OpenURL("http://play.google.com/store/apps/developer?id=Example+Studio");
		}
		else if (button == quitButton)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				AppLift.AppBrain.GetAds().MaybeShowInterstitial(true);
			}
		}
	}
	
	/// <summary>
	/// Saves the sound setting explicitly on quit.
	/// </summary>
	void OnApplicationQuit() 
	{
		PlayerPrefs.SetInt("soundEnable", soundEnable ? 1 : 0);
		PlayerPrefs.Save();
	}
}
