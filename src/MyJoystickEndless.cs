/*
 * Runs an on-screen joystick. Start sizes it and puts it on the left or right from a saved
 * preference. Update turns a press inside that side's screen region into a unit direction in
 * position. ChangeJoystickPos switches the side, saves it, and tells the camera-mode and player
 * components to follow. Start must run before the other two, because it fetches the GUITexture and
 * computes the centre, half-size and knob rest rectangle that they use.
 */
using UnityEngine;
using Random = UnityEngine.Random;

	[System.Serializable]
	public class MyJoystickEndless : MonoBehaviour{
	
	  private Vector2 guiCenter;
	  private Vector2 guiTouchOffset;
	  private Rect defaultRect;
	  /// <summary>
	  /// Current side: 1 is right and 0 is left. It is shared by all instances and is set in Awake,
	  /// Start and ChangeJoystickPos.
	  /// </summary>
	  [System.NonSerialized]
	  public static int joyPosStatic=1;
	
	  /// <summary>
	  /// Region where a press counts as input: full screen height and 1/1.6 of the width. Its x is
	  /// moved to the right edge or to 0 when the side is chosen.
	  /// </summary>
	  private  Rect defaultRectForJoy = new Rect(0, 0, Screen.width/1.6f, Screen.height);
	  private GUITexture gui;
	
	  /// <summary>
	  /// Zero while nothing is pressed; otherwise a unit vector from the joystick centre toward the
	  /// press.
	  /// </summary>
	  public Vector2 position = Vector2.zero;
	
	  private Vector2 screenMiddlePoint = Vector2.zero;
	  private  int deadZone; 
	  public GUITexture touchPosGui;

		public Rect touchPosGuiDefaultPos;
		
		public virtual void Awake (){
				// A missing preference defaults to 1, which is the right side.
				joyPosStatic = SafePlayerPrefsX.GetInt("JoystickPos",1);
		}
	
		public virtual void Start (){
			 screenMiddlePoint.x = Screen.width / 2; 
				screenMiddlePoint.y = Screen.height / 2; 
	
				gui = (GUITexture) GetComponent (typeof(GUITexture));
				defaultRect = gui.pixelInset;
				// The joystick is a square a quarter of the screen width wide. Its y and the left
				// x come from integer or float division; for a 1300 px wide screen, y is 100 and
				// the size is 325.
				defaultRect.y = Screen.width / 13;
				defaultRect.width = Screen.width / 4; 
				defaultRect.height = Screen.width / 4;
		
				// Any saved value other than 0 means right. On a 1300 px screen the right side
				// gives a region x of 487.5 and a joystick x of 1300/1.35 - 65 ≈ 897.96; the left
				// side gives a joystick x of about 96.3.
				if ((SafePlayerPrefsX.GetInt("JoystickPos",1)==0?false:true)) {
						joyPosStatic = 1;
						defaultRectForJoy.x = Screen.width - defaultRectForJoy.width;
						defaultRect.x = Screen.width / 1.35f - Screen.width / 20;
				} else {
					joyPosStatic = 0;
						defaultRectForJoy.x = 0;
						defaultRect.x = Screen.width / 13.5f;
				}
			
				deadZone = (int) (defaultRect.width / 9);
		
				gui.pixelInset = defaultRect;
		
				// The half-size scales offsets so the centre maps to 0 and an edge maps to ±1
				// before normalising.
				guiTouchOffset.x = defaultRect.width * 0.5f; 
				guiTouchOffset.y = defaultRect.height * 0.5f; 
				guiCenter.x = defaultRect.x + guiTouchOffset.x; 
				guiCenter.y = defaultRect.y + guiTouchOffset.y;
			
			
				// The knob is a square with side height/3.5, shifted by height/7 (half that side)
				// so it sits centred on guiCenter. For a height of 325 the side is about 92.9.
				touchPosGuiDefaultPos=new Rect(guiCenter.x - defaultRect.height / 7, guiCenter.y - defaultRect.height / 7,defaultRect.height / 3.5f,defaultRect.height / 3.5f);
				touchPosGui.pixelInset = touchPosGuiDefaultPos;
		}
		
		public virtual void Update (){
				Vector2 guiTouchPos= new Vector2();
				if (Input.GetMouseButton(0) && defaultRectForJoy.Contains(Input.mousePosition)) {
						guiTouchPos = Input.mousePosition; 
						// pixelInset hands back a Rect value, so each axis is edited on a copy and
						// written back, which centres the knob on the press.
						Rect touchRect = touchPosGui.pixelInset;
						touchRect.x = guiTouchPos.x - (touchPosGui.pixelInset.width / 2);
						touchPosGui.pixelInset = touchRect;
						touchRect = touchPosGui.pixelInset;
						touchRect.y = guiTouchPos.y - (touchPosGui.pixelInset.height / 2);
						touchPosGui.pixelInset = touchRect;
			
						// Because the result is normalised, distance is ignored. A press 50 px
						// right of the centre gives (1,0), as does one 300 px right. A press
						// exactly on the centre stays (0,0).
						position.x = (guiTouchPos.x - guiCenter.x) / guiTouchOffset.x;
						position.y = (guiTouchPos.y - guiCenter.y) / guiTouchOffset.y;
			
						position.Normalize();
				} else {
						// On release, or when the pointer is outside the region, the knob returns
						// to rest and the output is zero.
						touchPosGui.pixelInset = touchPosGuiDefaultPos;
						position.x = 0;
						position.y = 0;
				}
		}
		
		/// <summary>
		/// Each branch sets the static and saved side, moves both rectangles, and recomputes the
		/// centre, half-size and knob rest rectangle as Start does. It then picks the Endless
		/// components by scene name. The CamMode- and Player-tagged objects must exist with the
		/// matching component, or the call throws.
		/// </summary>
		public virtual void ChangeJoystickPos (){
				if (joyPosStatic!=0) {
					joyPosStatic = 0;
					SafePlayerPrefsX.SetInt("JoystickPos",0);
					defaultRectForJoy.x = 0;
					defaultRect.x = Screen.width / 13.5f;
					
				gui.pixelInset = defaultRect;
				
				guiTouchOffset.x = defaultRect.width * 0.5f; 
				guiTouchOffset.y = defaultRect.height * 0.5f; 
				guiCenter.x = defaultRect.x + guiTouchOffset.x; 
				guiCenter.y = defaultRect.y + guiTouchOffset.y;
				
				
				touchPosGuiDefaultPos=new Rect(guiCenter.x - defaultRect.height / 7, guiCenter.y - defaultRect.height / 7,defaultRect.height / 3.5f,defaultRect.height / 3.5f);
				touchPosGui.pixelInset = touchPosGuiDefaultPos;
					
					
					if (Application.loadedLevelName == "Endless")
					{
						GameObject.FindGameObjectWithTag("CamMode").GetComponent<CamModeScriptEndless>().ChangeJoystickPos();
					}
					else
					{
						GameObject.FindGameObjectWithTag("CamMode").GetComponent<CamModeScript>().ChangeJoystickPos();
					}
					
					if (Application.loadedLevelName == "Endless")
					{
						GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerEndless>().ChangeJoystickPos();
					}
					else
					{
						GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().ChangeJoystickPos();
					}
					
				} else {
					joyPosStatic = 1;
					SafePlayerPrefsX.SetInt("JoystickPos",1);
					defaultRectForJoy.x = Screen.width - defaultRectForJoy.width;
					defaultRect.x = Screen.width / 1.35f - Screen.width / 20;
					
				gui.pixelInset = defaultRect;
				
				guiTouchOffset.x = defaultRect.width * 0.5f; 
				guiTouchOffset.y = defaultRect.height * 0.5f; 
				guiCenter.x = defaultRect.x + guiTouchOffset.x; 
				guiCenter.y = defaultRect.y + guiTouchOffset.y;
				
				
				touchPosGuiDefaultPos=new Rect(guiCenter.x - defaultRect.height / 7, guiCenter.y - defaultRect.height / 7,defaultRect.height / 3.5f,defaultRect.height / 3.5f);
				touchPosGui.pixelInset = touchPosGuiDefaultPos;
					
					
					
					if (Application.loadedLevelName == "Endless")
					{
						GameObject.FindGameObjectWithTag("CamMode").GetComponent<CamModeScriptEndless>().ChangeJoystickPos();
					}
					else
					{
						GameObject.FindGameObjectWithTag("CamMode").GetComponent<CamModeScript>().ChangeJoystickPos();
					}
					
					if (Application.loadedLevelName == "Endless")
					{
						GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerEndless>().ChangeJoystickPos();
					}
					else
					{
						GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().ChangeJoystickPos();
					}
					
				}
		}
}
