/*
 * Virtual joystick driven by the mouse or touch. Start reads "JoystickPos" (1 = right, 0 = left)
 * and places both the stick graphic and an active input area on that side. Update then moves the
 * knob graphic to the pointer while it is held inside that area, and sets position to the unit
 * direction from the stick centre. Otherwise the knob returns to its rest spot and position is
 * zero. ChangeJoystickPos swaps sides, saves the choice, and tells the objects tagged "CamMode"
 * and "Player" to switch as well.
 */
using UnityEngine;

[System.Serializable]
public class MyJoystick : MonoBehaviour
{
	private Vector2 guiCenter;
	private Vector2 guiTouchOffset;
	private Rect defaultRect;
	/// <summary>
	/// The input area is full height and 62.5% of the screen width. Its x is set in Start to 0 or
	/// right-aligned.
	/// </summary>
	private Rect defaultRectForJoy = new Rect(0, 0, Screen.width / 1.6f, Screen.height);
	private GUITexture gui;
	public Vector2 position=Vector2.zero;
	
	private Vector2 screenMiddlePoint = Vector2.zero;
	private int deadZone;
	
	public GUITexture touchPosGui;
	public Rect touchPosGuiDefaultPos;
	
	/// <summary>
	/// A static copy of the side, so other scripts can read it. Awake loads it, and Start and
	/// ChangeJoystickPos keep it in step.
	/// </summary>
	public static int joyPosStatic = 1;
	
	public virtual void Awake()
	{
		joyPosStatic = SafePlayerPrefsX.GetInt("JoystickPos",1);
	}
	
	public virtual void Start()
	{
		
	
		screenMiddlePoint.x = Screen.width / 2;
		screenMiddlePoint.y = Screen.height / 2;
		
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		
		defaultRect = gui.pixelInset;
		// The stick is square, a quarter of the screen width, and raised width/13 from the bottom.
		defaultRect.y = Screen.width / 13;
		defaultRect.width = Screen.width/4;
		defaultRect.height = Screen.width/4;
		
		if (SafePlayerPrefsX.GetInt("JoystickPos",1) == 0 ? false : true)
		{
			joyPosStatic = 1;
			defaultRectForJoy.x = Screen.width - defaultRectForJoy.width;
			// Right-hand placement: on a 1000-pixel-wide screen, x ≈ 740.7 − 50 = 690.7, so a
			// 250-pixel stick ends near 940.7.
			defaultRect.x = Screen.width / 1.35f - Screen.width / 20;		}
		else
		{
			joyPosStatic = 0;
			defaultRectForJoy.x = 0;
			defaultRect.x = Screen.width/13.5f;			
		}
		
		deadZone = (int)(defaultRect.width / 9);
		gui.pixelInset = defaultRect;
		
		
		// Half the stick size, used to scale the pointer offset to roughly −1..1 per axis before
		// normalising.
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		
		// The knob is 2/7 of the stick height and is offset by height/7, which centres it on
		// guiCenter. A 250-pixel stick gives a knob about 71.4 pixels wide, starting about 35.7
		// pixels before the centre.
		touchPosGuiDefaultPos = new Rect(guiCenter.x - defaultRect.height/7, guiCenter.y - defaultRect.height/7, defaultRect.height/3.5f, defaultRect.height/3.5f);
		
		
		touchPosGui.pixelInset = touchPosGuiDefaultPos; //point
		
	}
	
	public virtual void Update()
	{
		Vector2 currentPos;
		
		if(Input.GetMouseButton(0) && defaultRectForJoy.Contains(Input.mousePosition))
		{
			currentPos = Input.mousePosition;
			
			// pixelInset returns a Rect value, so each axis is copied, changed and assigned back.
			Rect touchRect = touchPosGui.pixelInset;
			touchRect.x = currentPos.x - touchRect.width/2;
			touchPosGui.pixelInset = touchRect;
			touchRect = touchPosGui.pixelInset;
			touchRect.y = currentPos.y - touchRect.height/2;
			touchPosGui.pixelInset = touchRect;
			
			// With a 125-pixel half-size, a pointer 62.5 pixels right of centre gives (0.5, 0).
			// Normalize turns that into (1, 0), so distance is discarded. A point at the exact
			// centre stays zero.
			position.x = (currentPos.x - guiCenter.x) / guiTouchOffset.x;
			position.y = (currentPos.y - guiCenter.y) / guiTouchOffset.y;
			
			position.Normalize();
		}
		else
		{
			touchPosGui.pixelInset = touchPosGuiDefaultPos;
			position.x = 0;
			position.y = 0;		
		}
			
	}
	
	/// <summary>
	/// Each branch mirrors Start's placement for the other side. The offsets and rest rectangle are
	/// recomputed because defaultRect.x changed.
	/// </summary>
	public virtual void ChangeJoystickPos()
	{
		if (joyPosStatic == 1)
		{		
			joyPosStatic = 0;
			SafePlayerPrefsX.SetInt("JoystickPos", 0);
			defaultRectForJoy.x = 0;
			defaultRect.x = Screen.width / 13.5f;
			gui.pixelInset = defaultRect;
			
			guiTouchOffset.x = defaultRect.width * 0.5f;
			guiTouchOffset.y = defaultRect.height * 0.5f;
			
			guiCenter.x = defaultRect.x + guiTouchOffset.x;
			guiCenter.y = defaultRect.y + guiTouchOffset.y;
			
			touchPosGuiDefaultPos = new Rect(guiCenter.x - defaultRect.height/7, guiCenter.y - defaultRect.height/7, defaultRect.height/3.5f, defaultRect.height/3.5f);
			
			touchPosGui.pixelInset = touchPosGuiDefaultPos;
			
			// This needs objects tagged "CamMode" and "Player" in the scene. In the "Endless"
			// scene the player component is PlayerEndless; elsewhere it is Player.
			GameObject.FindGameObjectWithTag("CamMode").GetComponent<CamModeScript>().ChangeJoystickPos();
			
			if(Application.loadedLevelName=="Endless")
				((PlayerEndless) GameObject.FindGameObjectWithTag("Player").GetComponent("PlayerEndless")).ChangeJoystickPos();
			else
				((Player) GameObject.FindGameObjectWithTag("Player").GetComponent("Player")).ChangeJoystickPos();

		}
		else if (joyPosStatic == 0)
		{
			joyPosStatic = 1;
			SafePlayerPrefsX.SetInt("JoystickPos", 1);
			defaultRectForJoy.x = Screen.width - defaultRectForJoy.width;
			defaultRect.x = Screen.width / 1.35f - Screen.width / 20;
			gui.pixelInset = defaultRect;
			
			guiTouchOffset.x = defaultRect.width * 0.5f;
			guiTouchOffset.y = defaultRect.height * 0.5f;
			
			guiCenter.x = defaultRect.x + guiTouchOffset.x;
			guiCenter.y = defaultRect.y + guiTouchOffset.y;
			
			touchPosGuiDefaultPos = new Rect(guiCenter.x - defaultRect.height/7, guiCenter.y - defaultRect.height/7, defaultRect.height/3.5f, defaultRect.height/3.5f);
			
			touchPosGui.pixelInset = touchPosGuiDefaultPos;
			
			GameObject.FindGameObjectWithTag("CamMode").GetComponent<CamModeScript>().ChangeJoystickPos();
			
			if(Application.loadedLevelName=="Endless")
				((PlayerEndless) GameObject.FindGameObjectWithTag("Player").GetComponent("PlayerEndless")).ChangeJoystickPos();
			else
				((Player) GameObject.FindGameObjectWithTag("Player").GetComponent("Player")).ChangeJoystickPos();
		}
	}
	
}
