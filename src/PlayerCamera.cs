using UnityEngine;

[System.Serializable]
public class PlayerCamera : MonoBehaviour{
	
	private Transform playerTransform;
	private float defaultYPos;

	[System.NonSerialized]
    public static int cameraMode;
	private Transform thisTransform;


	/// <summary>
	/// If no object is tagged "Player", FindGameObjectWithTag gives null and the next access
	/// throws.
	/// </summary>
	public virtual void  Start (){
		
		
		
		//get the Transform component attached to this game object
		thisTransform = transform;
		//FIND THE OBJECT WITH THE TAG "Player" in the scene, get its Transform component
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		//load the last mode used by the player (set a 1 by default for first-time users)
		cameraMode = SafePlayerPrefsX.GetInt("Camera Mode", 1);
		//store the camera's default height
		defaultYPos = playerTransform.position.y;
		
		//reset the camera's rotation
		thisTransform.eulerAngles = new Vector3(x:thisTransform.eulerAngles.x, y:90, z:0);
	}
	
	/// <summary>
	/// The player has already moved in Update by the time LateUpdate runs, so the camera follows
	/// that frame's position. Every mode keeps z equal to the player's z and sets x behind the
	/// player along the x axis.
	/// </summary>
	public virtual void  LateUpdate (){
		//The order in which calculations are performed can matter so in this case LateUpdate() should be significantly better without hiccups.
		if (cameraMode == 1){
			//Perspective
			thisTransform.localEulerAngles = new Vector3(x:15, y:thisTransform.localEulerAngles.y, z:thisTransform.localEulerAngles.z);
			// Each axis is written by its own assignment because a Transform's position returns a
			// copy, so x, y and z cannot be set one at a time.
			thisTransform.position = new Vector3(x:playerTransform.position.x-10, y:thisTransform.position.y, z:thisTransform.position.z);
			// Height comes from the player's y at Start, not each frame, so jumps and slopes do
			// not move the camera vertically; for a start height of 1 the camera stays at 5.
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:defaultYPos+4, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:thisTransform.position.y, z:playerTransform.position.z);
		}else if(cameraMode==2) {
			//Top-Down
			thisTransform.localEulerAngles = new Vector3(x:30, y:thisTransform.localEulerAngles.y, z:thisTransform.localEulerAngles.z);
			thisTransform.position = new Vector3(x:playerTransform.position.x-7, y:thisTransform.position.y, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:defaultYPos+6, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:thisTransform.position.y, z:playerTransform.position.z);
		}else if(cameraMode==3) {
			//Side Scrolling
			thisTransform.localEulerAngles = new Vector3(x:15, y:thisTransform.localEulerAngles.y, z:thisTransform.localEulerAngles.z);
			thisTransform.position = new Vector3(x:playerTransform.position.x-15, y:thisTransform.position.y, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:defaultYPos+5, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:thisTransform.position.y, z:playerTransform.position.z);
		}else if(cameraMode==4) {
			//Over the Top
			thisTransform.localEulerAngles = new Vector3(x:15, y:thisTransform.localEulerAngles.y, z:thisTransform.localEulerAngles.z);
			thisTransform.position = new Vector3(x:playerTransform.position.x-10, y:thisTransform.position.y, z:thisTransform.position.z);
			// Unlike the other modes, this one tracks the player's current height each frame, so
			// the camera rises and falls with the player.
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:playerTransform.position.y+4, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:thisTransform.position.y, z:playerTransform.position.z);
		}else {
			//Default Perspective
			thisTransform.localEulerAngles = new Vector3(x:15, y:thisTransform.localEulerAngles.y, z:thisTransform.localEulerAngles.z);
			thisTransform.position = new Vector3(x:playerTransform.position.x-10, y:thisTransform.position.y, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:defaultYPos+4, z:thisTransform.position.z);
			thisTransform.position = new Vector3(x:thisTransform.position.x, y:thisTransform.position.y, z:playerTransform.position.z);
		}
	}
	
	public virtual void  Main (){}
}
