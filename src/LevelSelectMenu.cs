/*
 * Draws the level grid for three level-select scenes, using per-level state strings saved in
 * player preferences. Awake sizes the tiles and the back button from the screen dimensions. Start
 * loads the state array. OnGUI then uses the loaded scene name to choose which slice of levels to
 * lay out, in rows of five tiles. Unlocked tiles and the back button store a destination scene
 * under "ToLoad" before switching scenes. Locked tiles are only drawn, with their number.
 */
using UnityEngine;

[System.Serializable]
public class LevelSelectMenu : MonoBehaviour
{
	private float screenMidX;
	private float screenMidY;
	private float screenQuaX;
	private float screenQuaY;
	
	private int menuWidth;
	private int menuHeight;
	private float menuX;
	private float menuY;
	public Texture2D levelImage0;
	public Texture2D levelImage1;
	public Texture2D levelImageLock;
	private int levelImageWidth;
	private int levelImageHeight;
	public GUISkin guiSkin;
	
	public Texture2D backButton;
	private int backButtonWidth;
	private int backButtonHeight;
	private int backButtonX;
	private int backButtonY;
	
	private int levelCount = 50;
	private string[] levelMenuArr;
		
	public virtual void Awake()
	{
		screenMidX = Screen.width * 0.5f;
		screenMidY = Screen.height * 0.5f;
	
		screenQuaX = Screen.width * 0.25f;
		screenQuaY = Screen.height * 0.25f;
		
		menuWidth = Screen.width;
		menuHeight = Screen.height;
		menuX = Screen.width * 0.15f;
		menuY = Screen.height * 0.15f;
		
		// Both dimensions come from Screen.width, so each tile is square. A 1000-pixel-wide screen
		// gives 120×120 tiles.
		levelImageWidth = (int)(Screen.width * 0.12f);
		levelImageHeight = (int)(Screen.width * 0.12f);
		
		backButtonWidth = (int) (Screen.width * 0.1f);
		backButtonHeight = (int) (Screen.width * 0.05f);
		
		backButtonX = Screen.width - backButtonWidth - 10; 
		backButtonY = Screen.height - backButtonHeight - 10; 
		
		levelCount = 50;
	}
	
	public virtual void Start()
	{
		levelCount = SafePlayerPrefsX.GetInt("LevelCount", 50);
		levelMenuArr = new string[levelCount];
		levelMenuArr = SafePlayerPrefsX.GetStringArray("LevelSelectMenu","0,0,0,0,0",100);
	}
	
	public virtual void OnGUI()
	{
		
		GUI.skin = guiSkin;
		
		// The image is drawn first, and an empty-text button on the same rectangle takes the
		// click, so the picture acts as the button.
		GUI.DrawTexture(new Rect(backButtonX, backButtonY, backButtonWidth, backButtonHeight), backButton);
        if (GUI.Button(new Rect(backButtonX, backButtonY, backButtonWidth, backButtonHeight), ""))
        {
			// "Loading Scene" reads "ToLoad" on start and loads that scene.
			SafePlayerPrefsX.SetString("ToLoad", "Section Select Menu");
			Application.LoadLevel("Loading Scene");
		}
		
		Rect rect = new Rect(menuX, menuY, levelImageWidth, levelImageHeight);
		int start=0;
		int end=15;

		// Menu 1 shows indexes 0–14 and menu 2 shows 15–29. Menu 3 shows 30–49, which is 20 tiles
		// in four rows, so menuY is raised to 1% of the height. Because rect was already built
		// above, the raised menuY first applies on the next OnGUI call.
		if (Application.loadedLevelName == "Level Select Menu 1")
		{
			start = 0; end = 15;
		}
		else if (Application.loadedLevelName == "Level Select Menu 2")
		{
			start = 15; end = 30;
		}
		else if (Application.loadedLevelName == "Level Select Menu 3")
		{
			start = 30; end = 50; menuY = Screen.height*0.01f;
		}
		
		for (int i = start; i < end; i++)
		{
			// A new row starts every five tiles, except at each page's first index (0, 15, 30),
			// where rect already sits at the top-left. For example, i=20 on page 2 moves down 1.2
			// tile heights and back to menuX.
			if (i % 5 == 0 && i != 0 && i != 15 && i!= 30)
			{
				rect.y += levelImageHeight + levelImageHeight*.2f; rect.x = menuX;
			}
			
			// Field 0 set to "1" means unlocked. Field 1 then chooses levelImage0 ("0") or
			// levelImage1 ("1"). An unlocked level with any other field-1 value draws nothing but
			// still takes up a slot.
			string[] levelState = levelMenuArr[i].Split(char.Parse(","));
			
			if (levelState[0] == "1")
			{
				if (levelState[1] == "0")
				{
					GUI.DrawTexture(rect, levelImage0);
					GUI.Label(rect, (i+1).ToString());
					
					if (GUI.Button(rect, ""))
					{
						SafePlayerPrefsX.SetString("ToLoad", "Level "+(i+1));
						// Level 1 goes through "Story Scene". Every other level goes through
						// "Loading Scene". "ToLoad" is set in both cases.
						if(i==0)
							Application.LoadLevel("Story Scene");
						else
							Application.LoadLevel("Loading Scene");
					}
				}
				else if (levelState[1] == "1")
				{
					GUI.DrawTexture(rect, levelImage1);
					GUI.Label(rect, (i+1).ToString());
					
					if (GUI.Button(rect, ""))
					{
						SafePlayerPrefsX.SetString("ToLoad", "Level "+(i+1));
						Application.LoadLevel("Loading Scene");
					}
				}
				
				// Each step advances by the tile width plus a 20% gap, both for unlocked and for
				// locked tiles.
				rect.x += levelImageWidth + levelImageWidth*.2f;
			}
			else 
			{
				GUI.DrawTexture(rect, levelImageLock);
				GUI.Label(rect, (i+1).ToString());
				
				rect.x += levelImageWidth + levelImageWidth*.2f;
			}
		}
	}
}
