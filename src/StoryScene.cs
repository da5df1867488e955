/*
 * Shows three full-screen story images one at a time, advancing with a Next button and loading the
 * next scene after the third. OnGUI only increments imageOrder; Update reads it each frame to
 * enable the matching image, and any value past 3 triggers the load.
 */
using UnityEngine;
using System;

[Serializable]
public class StoryScene : MonoBehaviour
{
	public GUITexture storyImage1;

	public GUITexture storyImage2;

	public GUITexture storyImage3;

	public Texture2D nextButton;

	private int nextButtonWidth;

	private int nextButtonHeight;

	private int nextButtonX;

	private int nextButtonY;

	public GUISkin guiSkin;

	private int imageOrder;

	private Rect imageRect;

	public virtual void Awake()
	{
		// Twice a 10 percent by 5 percent of width button; on 1000x500 that is 200x100 at (790,
		// 390).
		this.nextButtonWidth = (int)(Screen.width * 0.1f * 2);
		this.nextButtonHeight = (int)(Screen.width * 0.05f * 2);
		this.nextButtonX = Screen.width - this.nextButtonWidth - 10;
		this.nextButtonY = Screen.height - this.nextButtonHeight - 10;
	}

	public virtual void Start()
	{
		// A pixelInset covering the whole screen makes each image fill it.
		this.imageRect = new Rect(0, 0, Screen.width, Screen.height);
		this.storyImage1.pixelInset = this.imageRect;
		this.storyImage2.pixelInset = this.imageRect;
		this.storyImage3.pixelInset = this.imageRect;
		// All three start hidden; Update shows image 1 on the first frame.
		this.storyImage1.enabled = false;
		this.storyImage2.enabled = false;
		this.storyImage3.enabled = false;
		this.imageOrder = 1;
	}

	public virtual void Update()
	{
		if (this.imageOrder == 1)
		{
			this.storyImage1.enabled = true;
			this.storyImage2.enabled = false;
			this.storyImage3.enabled = false;
		}
		else if (this.imageOrder == 2)
		{
			this.storyImage1.enabled = false;
			this.storyImage2.enabled = true;
			this.storyImage3.enabled = false;
		}
		else if (this.imageOrder == 3)
		{
			this.storyImage1.enabled = false;
			this.storyImage2.enabled = false;
			this.storyImage3.enabled = true;
		}
		else
		{
			// Reached once imageOrder passes 3, and repeated each frame until the scene changes.
			Application.LoadLevel("Loading Scene");
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = this.guiSkin;
		GUI.DrawTexture(new Rect(this.nextButtonX, this.nextButtonY, this.nextButtonWidth, this.nextButtonHeight), this.nextButton);
		if (GUI.Button(new Rect(this.nextButtonX, this.nextButtonY, this.nextButtonWidth, this.nextButtonHeight), string.Empty))
		{
			this.imageOrder++;
		}
	}

	public virtual void Main()
	{
	}
}
