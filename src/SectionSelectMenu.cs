/*
 * Draws the section chooser with Unity's immediate GUI: a back button and three section tiles,
 * each an empty-label button laid over a texture. Awake fixes the layout from the screen size,
 * Start loads the saved per-level strings, and OnGUI reads them on every GUI event. Section 1 is
 * always clickable; sections 2 and 3 become clickable only when the previous section's last level
 * entry has "1" in its second comma field. The same entries pick a passed, open or lock badge for
 * each tile.
 */
using UnityEngine;
using System;

[Serializable]
public class SectionSelectMenu : MonoBehaviour
{
	public Texture2D section1Txtr;

	public Texture2D section2Txtr;

	public Texture2D section3Txtr;

	public Texture2D lockTxtr;

	public Texture2D openTxtr;

	public Texture2D passedTxtr;

	public Texture2D backButton;

	/// <summary>
	/// Pixel geometry of the first tile; OnGUI shifts tiles 2 and 3 by 1.5 and 3 tile widths.
	/// </summary>
	private int sectionWidth;

	private int sectionHeight;

	private int sectionX;

	private int sectionY;

	/// <summary>
	/// Badge rectangle for the first tile, half the tile's size, shifted by the same offsets as the
	/// tiles.
	/// </summary>
	private int stateWidth;

	private int stateHeight;

	private int stateX;

	private int stateY;

	private int backButtonWidth;

	private int backButtonHeight;

	private int backButtonX;

	private int backButtonY;

	public GUISkin guiSkin;

	private int levelCount;

	/// <summary>
	/// One comma-separated string per level; OnGUI reads field 1 of entries 14, 29 and 49, so the
	/// loaded array needs at least 50 entries, each with at least two fields.
	/// </summary>
	private string[] levelMenuArr;

	/// <summary>
	/// Layout is fixed from the screen size when the component awakes. On a 1000x500 screen the
	/// sections are 200x250 at x 100, 400 and 700, y 125, with a 100x125 badge at (150, 229).
	/// </summary>
	public virtual void Awake()
	{
		this.sectionWidth = Screen.width / 5;
		this.sectionHeight = Screen.height / 2;
		this.sectionX = Screen.width / 2 - this.sectionWidth * 2;
		this.sectionY = Screen.height / 2 - this.sectionHeight / 2;
		this.stateWidth = this.sectionWidth / 2;
		this.stateHeight = this.sectionHeight / 2;
		this.stateX = this.sectionX + this.sectionWidth / 2 - this.stateWidth / 2;
		this.stateY = (int)(this.sectionY + this.sectionHeight / 1.5f - (float)this.stateHeight / 2);
		// Height comes from the screen width as well, giving a 2:1 button; on 1000x500 it is
		// 100x50 at (890, 440).
		this.backButtonWidth = (int)(Screen.width * 0.1f);
		this.backButtonHeight = (int)(Screen.width * 0.05f);
		this.backButtonX = Screen.width - this.backButtonWidth - 10;
		this.backButtonY = Screen.height - this.backButtonHeight - 10;
		this.levelCount = 50;
	}

	public virtual void Start()
	{
		this.levelCount = SafePlayerPrefsX.GetInt("LevelCount", 50);
		// This array is replaced by the next line's result, so only the loaded array is used.
		this.levelMenuArr = new string[this.levelCount];
		this.levelMenuArr = SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "0,0,0,0,0", 100);
	}

	public virtual void OnGUI()
	{
		// The skin is set before any control so the buttons below take their look from it.
		GUI.skin = this.guiSkin;
		// Texture first, then a button with the same rectangle, so the button acts as the click
		// area for the image.
		GUI.DrawTexture(new Rect(this.backButtonX, this.backButtonY, this.backButtonWidth, this.backButtonHeight), this.backButton);
		if (GUI.Button(new Rect(this.backButtonX, this.backButtonY, this.backButtonWidth, this.backButtonHeight), string.Empty))
		{
			Application.LoadLevel("Main Menu");
		}
		// Field 1 of these entries decides unlocking: entry 14 gates section 2 and entry 29 gates
		// section 3, and each also selects its own section's passed badge.
		string[] section1State = this.levelMenuArr[14].Split(new char[] { ',' });
		string[] section2State = this.levelMenuArr[29].Split(new char[] { ',' });
		string[] section3State = this.levelMenuArr[49].Split(new char[] { ',' });
		GUI.DrawTexture(new Rect(this.sectionX, this.sectionY, this.sectionWidth, this.sectionHeight), this.section1Txtr);
		if (GUI.Button(new Rect(this.sectionX, this.sectionY, this.sectionWidth, this.sectionHeight), string.Empty))
		{
			Application.LoadLevel("Level Select Menu 1");
		}
		if (section1State[1] == "1")
		{
			GUI.DrawTexture(new Rect(this.stateX, this.stateY, this.stateWidth, this.stateHeight), this.passedTxtr);
		}
		// Offsets of 1.5 tile widths leave a half-tile gap between tiles.
		GUI.DrawTexture(new Rect(this.sectionX + this.sectionWidth * 1.5f, this.sectionY, this.sectionWidth, this.sectionHeight), this.section2Txtr);
		// Before section 1's last entry reads "1", tile 2 has no button, so clicks on it do
		// nothing.
		if (section1State[1] == "1")
		{
			if (GUI.Button(new Rect(this.sectionX + this.sectionWidth * 1.5f, this.sectionY, this.sectionWidth, this.sectionHeight), string.Empty))
			{
				Application.LoadLevel("Level Select Menu 2");
			}
			if (section2State[1] == "1")
			{
				GUI.DrawTexture(new Rect(this.stateX + this.sectionWidth * 1.5f, this.stateY, this.stateWidth, this.stateHeight), this.passedTxtr);
			}
		}
		else if (section1State[1] == "0")
		{
			// The lock badge appears only for an exact "0"; any other value leaves the tile plain
			// and unclickable.
			GUI.DrawTexture(new Rect(this.stateX + this.sectionWidth * 1.5f, this.stateY, this.stateWidth, this.stateHeight), this.lockTxtr);
		}
		GUI.DrawTexture(new Rect(this.sectionX + this.sectionWidth * 3, this.sectionY, this.sectionWidth, this.sectionHeight), this.section3Txtr);
		// Section 3 is gated the same way, by entry 29.
		if (section2State[1] == "1")
		{
			if (GUI.Button(new Rect(this.sectionX + this.sectionWidth * 3, this.sectionY, this.sectionWidth, this.sectionHeight), string.Empty))
			{
				Application.LoadLevel("Level Select Menu 3");
			}
			if (section3State[1] == "1")
			{
				GUI.DrawTexture(new Rect(this.stateX + this.sectionWidth * 3, this.stateY, this.stateWidth, this.stateHeight), this.passedTxtr);
			}
			else if (section3State[1] == "0")
			{
				// Unlocked but not yet passed shows the open badge.
				GUI.DrawTexture(new Rect(this.stateX + this.sectionWidth * 3, this.stateY, this.stateWidth, this.stateHeight), this.openTxtr);
			}
		}
		else if (section2State[1] == "0")
		{
			GUI.DrawTexture(new Rect(this.stateX + this.sectionWidth * 3, this.stateY, this.stateWidth, this.stateHeight), this.lockTxtr);
		}
	}

	public virtual void Main()
	{
	}
}
