/*
 * Main menu controller. Start seeds any missing preferences: level states (with the first level of
 * each select page unlocked), sound, music and joystick side. It then loads nine high scores and
 * starts the background music. Each OnGUI call shows exactly one screen: the info box, the
 * high-score table, or the main buttons, chosen by infoDisplay and highScoreDisplay. A mouse press
 * closes an overlay and records timerTime. The buttons that open overlays are then withheld for
 * timerCall seconds, so the same press cannot reopen one. Play goes straight to "Section Select
 * Menu", while Endless goes through "Loading Scene" via "ToLoad".
 */
using UnityEngine;

[System.Serializable]
public class MainMenuScene : MonoBehaviour
{
	
	public AudioSource backSound;
	
	private int levelCount = 50;
	private string[] levelMenuArr;
	
	public Texture2D gameName;
	public GUISkin guiSkin;
	
	/// <summary>
	/// Static so that MenuPlayer can read the sound setting without holding a reference. It is
	/// loaded from "Sound" in Start and flipped by the sound icon.
	/// </summary>
	public static bool soundSituation = false;
	private bool musicSituation;
	
	private bool joystickSituation;
	
	public Texture2D playTexture;
	public Texture2D resumeTexture;
	public Texture2D helpTexture;
	public Texture2D endlessTexture;
	public Texture2D shopTexture;
	private int imageWidth;
	private int imageHeight;
	private float menuX;
	private float menuY;
	
	public Texture2D soundImg;
	public Texture2D soundImgOff;
	private int soundImgWidth;
	private int soundImgHeight;
	private int soundImgX;
	private int soundImgY;
	
	public Texture2D musicImg;
	public Texture2D musicImgOff;

	public Texture2D joyL;
	public Texture2D joyR;
	
	public Texture2D highScore;
	public Texture2D joystickPosition;
	
	public Texture2D infoImg;
	
	private bool infoDisplay = false;
	
	private int infoDisplayBoxWidth;
	private int infoDisplayBoxHeight;
	
	private bool helpDisplay = false;
	private bool highScoreDisplay;
	private int boxWidth;
	private int boxHeight;
	private int boxX;
	private int boxY;
	
	private int labelWidth;
	private int labelHeight;
	
	private string[] scoreArray;
	private string[] scoreNameArray;
	private Rect scoreLabelRect;
	public GUIStyle mainSkin2;
	public Texture2D highScoreTxtr;
	
	/// <summary>
	/// timerTime is the moment an overlay was closed. timerCall is the 0.3-second lockout measured
	/// from it.
	/// </summary>
	private float timerTime;
	private float timerCall = 0.3f;
	
	public Texture2D moreAppsTexture;
	
	
	public virtual void Awake()
	{
		levelCount = 50;
		
		imageWidth = (int)(Screen.width * 0.3f);
		imageHeight = (int)(Screen.height * 0.12f);
		
		// Centres the buttons horizontally. On a 1000-pixel-wide screen, imageWidth is 300 and
		// menuX is 500 − 150 = 350.
		menuX = (Screen.width * 0.5f) - (imageWidth/2);
		menuY = Screen.height * 0.35f;
		
		soundImgWidth = Screen.width / 13;
		soundImgHeight = Screen.width / 13;
		
		// The icon column sits 20 pixels from the right edge, with square icons one thirteenth of
		// the width. The music, info and high-score icons are offset from soundImgY by multiples
		// of soundImgHeight.
		soundImgX = Screen.width - soundImgWidth - 20;
		soundImgY = Screen.height / 3;
		
		infoDisplayBoxWidth = (int)(Screen.width / 1.7f);
		infoDisplayBoxHeight = (int)(Screen.height / 1.4f);
		
		boxWidth = (int)(Screen.width / 1.5f);
		boxHeight = (int)(Screen.height / 1.15f);
		boxX = Screen.width / 2 - boxWidth / 2;
		boxY = Screen.height / 2 - boxHeight / 2;
		
		labelWidth = boxWidth / 2;
		labelHeight = boxHeight / 15;
		
		// The score column starts a quarter of the box in, pulled left by a third of the label
		// width. The vertical position is reset every frame in OnGUI.
		scoreLabelRect = new Rect(boxX + boxWidth / 4 - labelWidth/3, boxY + labelHeight, labelWidth, labelHeight);
	}
	
	public virtual void OnApplicationQuit()
	{
		SafePlayerPrefsX.Save();
	}
	
	public virtual void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// When onBackPressed returns true, the Escape press is consumed and the app stays
			// open. Otherwise the app quits.
			if(Chartboost.CBBinding.onBackPressed())
			{
					return;
			}
			else
				Application.Quit();
		}
	}
	
	public virtual void Start()
	{
		if (SafePlayerPrefsX.HasKey("LevelCount"))
			SafePlayerPrefsX.SetInt("LevelCount",50);
		
		levelCount = SafePlayerPrefsX.GetInt("LevelCount",50);
		
			levelMenuArr = new string[levelCount];
		
		if(!SafePlayerPrefsX.HasKey("LevelSelectMenu"))
		{
			// Indexes 0, 15 and 30 (the first level of each select page) start as "1,0,0,0,0",
			// which is unlocked. All others start locked. This runs only when no array is stored
			// yet.
			for(int i = 0; i<levelCount; i++)
				if(i==0)
					levelMenuArr[i] = "1,0,0,0,0";
				else if(i==15)
					levelMenuArr[i] = "1,0,0,0,0";
				else if(i==30)
					levelMenuArr[i] = "1,0,0,0,0";
				else
					levelMenuArr[i] = "0,0,0,0,0";
			
			SafePlayerPrefsX.SetStringArray("LevelSelectMenu", levelMenuArr);
		}		
		
		// Each setting is written when absent, so later reads find a stored value. Any non-zero
		// stored value means on.
		if (SafePlayerPrefsX.HasKey("Sound"))
			soundSituation = (SafePlayerPrefsX.GetInt("Sound",1) == 0) ? false : true;
		else
		{
			SafePlayerPrefsX.SetInt("Sound", 1);
			soundSituation = true;
		}
		
		if (SafePlayerPrefsX.HasKey("Music"))
			musicSituation = (SafePlayerPrefsX.GetInt("Music",1) == 0) ? false : true;
		else
		{
			SafePlayerPrefsX.SetInt("Music", 1);
			musicSituation = true;
		}
		
		if (SafePlayerPrefsX.HasKey("JoystickPos"))
			joystickSituation = (SafePlayerPrefsX.GetInt("JoystickPos",0) == 0) ? false : true;
		else
		{
			SafePlayerPrefsX.SetInt("JoystickPos", 0);
			joystickSituation = false;
		}
		
		backSound.PlayDelayed(1);
		
		// Nine score strings default to "0" and nine names default to "--". The table in OnGUI
		// indexes exactly these nine.
		scoreArray = SafePlayerPrefsX.GetStringArray("Scores", "0", 9);
	
		scoreNameArray = SafePlayerPrefsX.GetStringArray("Scores Name", "--", 9);
		
		// The score font scales with the screen: a 1200-pixel-wide screen gives size 40.
		mainSkin2.fontSize = Screen.width/30;
		
		Chartboost.CBBinding.cacheMoreApps();
		
	}
	
	public virtual void OnEnable()
	{
		Chartboost.CBBinding.init();
	}
	
	public virtual void OnGUI()
	{
		// While an ad impression is visible, every GUI control below is disabled so clicks don't
		// reach the menu.
		GUI.enabled = !Chartboost.CBBinding.isImpressionVisible();
		
		GUI.skin = guiSkin;
		
		if (infoDisplay == true)
		{
			GUI.Box(new Rect(Screen.width/2 - infoDisplayBoxWidth/2, Screen.height/2 - infoDisplayBoxHeight/2,  infoDisplayBoxWidth, infoDisplayBoxHeight), "\n\n\nCreated by \n \n Sam Rivers");
			if (Input.GetMouseButton(0))
			{
				timerTime = Time.time;
				infoDisplay = false;
			}
		}
		else if(highScoreDisplay)
		{
			GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), highScoreTxtr);
			// The rectangle is reset each frame because the loop moves it down. The first row
			// lands at boxY + 2.2 × labelHeight, and each row adds 1.5 × labelHeight.
			scoreLabelRect.y = boxY + labelHeight;
			scoreLabelRect.y += labelHeight*1.2f;
			for(int i = 0; i <9; i++)
			{
				
				// Rows alternate cyan and green, starting with cyan.
				if (i % 2 == 0)
					mainSkin2.normal.textColor = Color.cyan;
				else 
					mainSkin2.normal.textColor = Color.green;
				
				float scoreValue = UnityScript.Lang.UnityBuiltins.parseFloat(scoreArray[i]);
				
				// Names are padded to 27 minus their own length. For example, "--" gets padWidth
				// 25 and is padded to 25 characters.
				int padWidth = 27 - scoreNameArray[i].Length;
				// A score of 0 reads as "--". Any other score shows one decimal place, for example
				// 12.345 becomes "12.3".
				if(scoreValue == 0)
					GUI.Label(scoreLabelRect, scoreNameArray[i].PadRight(padWidth) + " : " + "--", mainSkin2);
				else
					GUI.Label(scoreLabelRect, scoreNameArray[i].PadRight(padWidth) + " : " + scoreValue.ToString("F1"), mainSkin2);
			
				scoreLabelRect.y += labelHeight * 1.5f;
			
			}
			// Any held left button closes the table and starts the reopen lockout.
			if (Input.GetMouseButton(0))
			{
				timerTime = Time.time;
				highScoreDisplay = false;
			}
			
		}
		else 
		{
			if (soundSituation == true)
			{
				GUI.DrawTexture(new Rect(soundImgX,  soundImgY, soundImgWidth, soundImgHeight), soundImg);
       		 	if (GUI.Button(new Rect(soundImgX,  soundImgY, soundImgWidth, soundImgHeight), ""))
        		{
					soundSituation = false;
					SafePlayerPrefsX.SetInt("Sound", 0);	
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(soundImgX,  soundImgY, soundImgWidth, soundImgHeight), soundImgOff);
       		 	if (GUI.Button(new Rect(soundImgX,  soundImgY, soundImgWidth, soundImgHeight), ""))
        		{
					soundSituation = true;
					SafePlayerPrefsX.SetInt("Sound", 1);	
				}
			}
			
			if(musicSituation == true)
			{
				// The music state is reconciled every frame: the track is restarted if it has
				// stopped while music is on, and stopped if it is playing while off.
				if(!backSound.isPlaying) 
					backSound.Play();
				
				GUI.DrawTexture(new Rect(soundImgX, soundImgY + soundImgHeight*1.5f, soundImgWidth, soundImgHeight), musicImg);
       		 	if (GUI.Button(new Rect(soundImgX,  soundImgY + soundImgHeight*1.5f, soundImgWidth, soundImgHeight), ""))
        		{
					backSound.Stop();
					musicSituation = false;
					SafePlayerPrefsX.SetInt("Music", 0);
				}
			}
			else
			{
				if(backSound.isPlaying) 
					backSound.Stop();
				
				GUI.DrawTexture(new Rect(soundImgX, soundImgY + soundImgHeight*1.5f, soundImgWidth, soundImgHeight), musicImgOff);
       		 	if (GUI.Button(new Rect(soundImgX,  soundImgY + soundImgHeight*1.5f, soundImgWidth, soundImgHeight), ""))
        		{
					backSound.Play();
					musicSituation = true;
					SafePlayerPrefsX.SetInt("Music", 1);
				}
			}
			
			GUI.DrawTexture(new Rect(soundImgX, soundImgY + soundImgHeight*3, soundImgWidth, soundImgHeight), infoImg);
			// Until the lockout passes, only the icon texture is drawn and no button exists, so
			// clicks on it do nothing.
			if (Time.time > timerTime + timerCall)
       		 	if (GUI.Button(new Rect(soundImgX,  soundImgY + soundImgHeight*3, soundImgWidth, soundImgHeight), ""))
       		{
				infoDisplay = true;
			}		
			
			GUI.DrawTexture(new Rect(soundImgX, soundImgY - soundImgHeight*1.5f, soundImgWidth, soundImgHeight), highScore);
			if (Time.time > timerTime + timerCall)
       		 	if (GUI.Button(new Rect(soundImgX,  soundImgY - soundImgHeight*1.5f, soundImgWidth, soundImgHeight), ""))
       		{
				highScoreDisplay = true;
			}
			
			Rect rect = new Rect(menuX, menuY, imageWidth, imageHeight);

			GUI.DrawTexture(rect, playTexture);
       		if (GUI.Button(rect, ""))
        	{
				Application.LoadLevel("Section Select Menu");
			}

			rect.y += imageHeight + imageHeight*.5f;
			
			
			GUI.DrawTexture(rect, endlessTexture);
			if (GUI.Button(rect, ""))
			{
				SafePlayerPrefsX.SetString("ToLoad","Endless");
				Application.LoadLevel("Loading Scene");
			}
			
			// More Apps is pinned near the bottom, 1.1 button heights above the screen edge.
			rect.y = Screen.height - imageHeight * 1.1f;
			
			GUI.DrawTexture(rect, moreAppsTexture);
       		if (GUI.Button(rect, ""))
			{
				Chartboost.CBBinding.showMoreApps();
			}
			
			// The title reuses rect at double width and 1.5× height, centred, 10% down the screen.
			rect.y = Screen.height * 0.1f;
			rect.width = rect.width *2;
			rect.height = rect.height *1.5f;
			rect.x = Screen.width/2 - rect.width/2;
			
			GUI.DrawTexture(rect, gameName);
		}
	}
}
