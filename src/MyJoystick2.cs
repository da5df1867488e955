/*
 * Makes an invisible full-screen touch area. Start stretches the GUITexture over the whole screen
 * and sets its alpha to 0. While the pointer is held over it, Update sets position to the unit
 * direction from the screen centre; otherwise position is zero.
 */
using UnityEngine;

[System.Serializable]
public class MyJoystick2 : MonoBehaviour
{
	
	private Vector2 guiCenter;
	private Vector2 guiTouchOffset;
	private Rect defaultRect;
	private GUITexture gui;
	public Vector2 position=Vector2.zero;
	
	private Vector2 screenMiddlePoint = Vector2.zero;
	
	public virtual void Start()
	{
		
		screenMiddlePoint.x = Screen.width / 2;
		screenMiddlePoint.y = Screen.height / 2;
		
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		
        defaultRect = gui.pixelInset;
		defaultRect.y = 0;
		defaultRect.width = Screen.width;
		defaultRect.height = Screen.height;
		defaultRect.x = 0;
		
		// The centre is half the screen size. On an 800×480 screen, a press at (600, 240) gives
		// (0.5, 0), which Update normalises to (1, 0).
		gui.pixelInset = defaultRect;
		
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		
		Color guiColor = gui.color;
		guiColor.a = 0;
		gui.color = guiColor;
	}
	
	public virtual void Update()
	{
		
		if(Input.GetMouseButton(0) && gui.HitTest(Input.mousePosition))
		{
			position.x = (Input.mousePosition.x - guiCenter.x) / guiTouchOffset.x;
			position.y = (Input.mousePosition.y - guiCenter.y) / guiTouchOffset.y;
			
			position.Normalize();
		}
		else
		{
			position.x = 0;
			position.y = 0;		
		}
			
	}
	
}
