/*
 * Keeps a menu character bouncing. Every frame it is grounded, it plays the jump sound if
 * MainMenuScene.soundSituation is on, cross-fades to "Jump", and resets the vertical speed.
 * Gravity then pulls it back down through its CharacterController.
 */
using UnityEngine;

[System.Serializable]
public class MenuPlayer : MonoBehaviour
{
	public AudioSource jumpSound;
	
	private Vector3 moveDirection;
	
	private float vertVel;
	
	public float gravity = 26;
	public float jumpSpeed = 11;
	private CharacterController controller;
	
	public MenuPlayer()
	{
		moveDirection = Vector3.zero;
		
		gravity = 26;
		jumpSpeed = 11;

	}
	
	public virtual void Start()
	{
		Time.timeScale = 1;
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}
	
	public virtual void Update()
	{
		if (controller.isGrounded == true)
		{
			if (MainMenuScene.soundSituation == true)
				jumpSound.Play();
			
			animation.CrossFade("Jump");
			vertVel = jumpSpeed;
		}
		
		// With jumpSpeed 11 and gravity 26, the rise lasts about 11/26 ≈ 0.42 seconds and peaks
		// about 11²/(2·26) ≈ 2.3 units up.
		vertVel -= (gravity) * Time.deltaTime;
		moveDirection.y = vertVel;
		
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	public virtual void OnApplicationQuit()
	{
		 animation.Stop();
	}
}
