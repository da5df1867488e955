/*
 * Shows a square pause button a twentieth of the screen width in size; pressing it stops time and
 * opens an immediate-mode menu with resume, replay, main-menu and joystick-side buttons. Resume
 * starts a coroutine that shows a 3-2-1 countdown timed on real time and then restores time. The
 * public static gamePaused and pauseToPlayNumDisplay flags carry the state between Update, OnGUI
 * and the coroutine. Scene name decides whether the Endless or the regular player and joystick
 * components are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class Pause : MonoBehaviour{
	
	  private Texture guiLabelTexture;
	  public Texture2D resumeTxtr;
	  public Texture2D replayTxtr;
	  public Texture2D levelSelectTxtr;
	  public Texture2D mainMenuTxtr;
	  [System.NonSerialized]
	  public static bool gamePaused;
	  [System.NonSerialized]
	  public static bool pauseToPlayNumDisplay;
	
	  private GUITexture gui;
	  public Texture2D gamePausedTxtr;
	
	  public Texture2D joyPosLeft;

			public Texture2D joyPosRight;

		private Texture2D joyPosTxtr;
	  public GUISkin pauseGUI;
	
		
	
		public virtual void Start (){

				// The icon starts on the saved side: any nonzero value, defaulting to 1, is right.
				if ((SafePlayerPrefsX.GetInt("JoystickPos",1)==0?false:true)) {
						joyPosTxtr = joyPosRight;
				} else {
						joyPosTxtr = joyPosLeft;
				}
		
				// Integer division: a 1300 px wide screen gives a 65 px button.
				var buttonWidth = Screen.width / 20; 
				var buttonHeight = Screen.width / 20;
				gui = (GUITexture) GetComponent (typeof(GUITexture));
		
			gui.pixelInset=new Rect(Screen.width - buttonWidth, Screen.height - buttonHeight,buttonWidth,buttonHeight
			);
			
	}
	
		public virtual void Update (){
				// GetMouseButtonDown fires once per press, and the gamePaused check keeps a press
				// from pausing again while the menu is open.
				if (Input.GetMouseButtonDown(0) && gui.HitTest(Input.mousePosition) && ( ! gamePaused)) {
						GamePause();
				}
		}
	
		public virtual void OnGUI (){
				GUI.depth = 1;
				GUI.skin = pauseGUI;
				if (gamePaused) {
						// For a 1200x720 screen the box is 800x600 at (200,60), the title is
						// 266x75 at (467,75), and the buttons are 400x85 with the first at y 180.
						int boxWidth = (int) (Screen.width / 1.5f);
						int boxHeight = (int) (Screen.height / 1.2f);
						int boxX = Screen.width / 2 - boxWidth / 2;
						int boxY = Screen.height / 2 - boxHeight / 2;					
						var texWidth = boxWidth / 3;
						var texHeight = boxHeight / 8;
						var texX = boxX + boxWidth / 2 - texWidth / 2;
						var texY = boxY + boxY / 4;	
		
						var butWidth = boxWidth / 2;
						var butHeight = boxHeight / 7;
						var butX = boxX + boxWidth / 2 - butWidth / 2;
						var butY = (int) (boxY + texHeight * 1.6f);
						// While the countdown runs, the menu is hidden and only the number is
						// drawn.
						if ( ! pauseToPlayNumDisplay) {
								GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), string.Empty);//pause UI background image
								GUI.DrawTexture(new Rect(texX, texY, texWidth, texHeight), gamePausedTxtr);//Pause txt
								GUI.DrawTexture(new Rect(butX, butY, butWidth, butHeight), resumeTxtr);//Resume
								// Each entry is a drawn texture covered by an empty GUI.Button.
								// The rows sit at butY plus 0, 1.4, 2.8 and 4.1 button heights,
								// which gives 180, 299, 418 and 528.5 in the example above.
								if (GUI.Button(new Rect(butX, butY, butWidth, butHeight), string.Empty)) {
										// StartCoroutine runs PauseToPlay up to its first yield
										// right away, so the countdown flag is already set when
										// this returns.
										StartCoroutine(PauseToPlay());
								}
								if (Application.loadedLevelName == "Endless") {
										GUI.DrawTexture(new Rect(butX, butY + butHeight * 1.4f, butWidth, butHeight), replayTxtr);//replay
										if (GUI.Button(new Rect(butX, butY + butHeight * 1.4f, butWidth, butHeight), string.Empty)) {
												GameObject.FindWithTag("Player").GetComponent<PlayerEndless>().NewHighScore(-1);
												GameObject.FindWithTag("Player").GetComponent<PlayerEndless>().GameRestart();
										}
									
								}else{
									GUI.DrawTexture(new Rect(butX, butY + butHeight * 1.4f, butWidth, butHeight), replayTxtr);//replay
										if (GUI.Button(new Rect(butX, butY + butHeight * 1.4f, butWidth, butHeight), string.Empty)) {
									
											(GameObject.FindWithTag("Player").GetComponent("Player") as Player).GameRestart();
										}
								}
								GUI.DrawTexture(new Rect(butX, butY + butHeight * 2.8f, butWidth, butHeight), mainMenuTxtr);//main menu
								if (GUI.Button(new Rect(butX, butY + butHeight * 2.8f, butWidth, butHeight), string.Empty)) {
										if (Application.loadedLevelName == "Endless") {
												// In Endless, the coin count is saved and
												// NewHighScore(-1) is called before leaving, the
												// same call replay makes before restarting.
												SafePlayerPrefsX.SetInt("Coin Count", GameObject.FindWithTag("Player").GetComponent<PlayerEndless>().coinCount);
												GameObject.FindWithTag("Player").GetComponent<PlayerEndless>().NewHighScore(-1); 
										}
										SafePlayerPrefsX.SetString("ToLoad", "Main Menu");
										Application.LoadLevel("Loading Scene");
								}
								GUI.DrawTexture(new Rect(butX, butY + butHeight * 4.1f, butWidth, butHeight), joyPosTxtr);//joystick
									if (GUI.Button(new Rect(butX, butY + butHeight * 4.1f, butWidth, butHeight), string.Empty)) {
					
											// The icon is flipped here separately from the
											// joystick's own state; both start from the same saved
											// preference.
											if(joyPosTxtr == joyPosLeft){
													joyPosTxtr = joyPosRight;
											}else{
													joyPosTxtr = joyPosLeft;
											}
					
									if (Application.loadedLevelName == "Endless") {
											GameObject.FindWithTag("Joystick").GetComponent<MyJoystickEndless>().ChangeJoystickPos();
									} else {
											GameObject.FindWithTag("Joystick").GetComponent<MyJoystick>().ChangeJoystickPos();
									}
								}
						}
			}
			
				
				if (pauseToPlayNumDisplay) {
						// A centred label an eighth of the screen in each dimension shows the
						// countdown texture for the current step.
						var picWidth = Screen.width / 8;
						var picHeight = Screen.height / 8;
						var picX = Screen.width / 2 - picWidth / 2;
						var picY = Screen.height / 2 - picHeight / 2;							
						GUI.Label(new Rect (picX, picY, picWidth, picHeight), guiLabelTexture);//Displays the numbers before starting    
				}
	}
		public virtual void GamePause (){
				// Scaled time stops, but Update, OnGUI and coroutines keep running; the pause
				// lasts until PauseToPlay finishes.
				Time.timeScale = 0;
				gamePaused = true;						
		}	
		
		/// <summary>
		/// Each of the three steps loads a number texture from Resources, then yields one frame at
		/// a time until one second has passed on realtimeSinceStartup, which keeps advancing while
		/// timeScale is 0. After that it clears both flags and sets timeScale back to 1.
		/// </summary>
		public virtual IEnumerator PauseToPlay (){
				Time.timeScale=0;
				float pauseEndTime = 0;
				pauseToPlayNumDisplay = true; 
				pauseEndTime = Time.realtimeSinceStartup + 1;
				guiLabelTexture = Resources.Load("guiNum3") as Texture;
				while (Time.realtimeSinceStartup < pauseEndTime) {			
						yield return null;
				}				
				pauseEndTime = Time.realtimeSinceStartup + 1;
				guiLabelTexture = Resources.Load("guiNum2") as Texture;			
				while (Time.realtimeSinceStartup < pauseEndTime) {			
						yield return null;
				}			
				pauseEndTime = Time.realtimeSinceStartup + 1;
				guiLabelTexture = Resources.Load("guiNum1") as Texture;
				while (Time.realtimeSinceStartup < pauseEndTime) {			
						yield return null;
				}				
				pauseToPlayNumDisplay = false; 
				Time.timeScale=1;
				gamePaused = false;						
		}
	
}
