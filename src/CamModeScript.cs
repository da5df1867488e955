using UnityEngine;

	/// <summary>
	/// The camera-mode button: a GUITexture the size of the pause button at the top of the screen,
	/// on the side away from the joystick.
	/// </summary>
	[System.Serializable]
	public class CamModeScript : MonoBehaviour{
	
	  private GUITexture gui;
	  private int buttonWidth;
	  private int buttonHeight;
	
		public virtual void Start (){
				buttonWidth = Screen.width / 20;
				buttonHeight = Screen.width / 20;
				gui = (GUITexture) GetComponent (typeof(GUITexture));
				ChangeJoystickPos();
		}
	
		public virtual void Update (){
				// Steps the mode 1, 2, 3, 4, then back to 1; PlayerCamera reads the saved mode at the
				// next start.
				if (Input.GetMouseButtonDown(0) && gui.HitTest(Input.mousePosition) && ( ! Pause.gamePaused)) {
						PlayerCamera.cameraMode = PlayerCamera.cameraMode % 4 + 1;
						SafePlayerPrefsX.SetInt("Camera Mode", PlayerCamera.cameraMode);
				}
		}
	
		/// <summary>
		/// Top left while the joystick is on the right (any nonzero "JoystickPos"), else top right
		/// beside the pause button.
		/// </summary>
		public virtual void ChangeJoystickPos (){
				var x = (SafePlayerPrefsX.GetInt("JoystickPos",1)==0?false:true) ? 0 : Screen.width - buttonWidth * 2;
				gui.pixelInset = new Rect(x, Screen.height - buttonHeight, buttonWidth, buttonHeight);
		}
}
