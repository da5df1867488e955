/*
 * Walks this object along its negative right axis while the player is in range on x, starting its
 * animation and sound once, and fires a bullet every callTime seconds while still more than 10
 * units ahead. It destroys itself once more than 10 units behind the player.
 */
using UnityEngine;
using System;

[Serializable]
public class SpidBotScript : MonoBehaviour
{
	private Transform playerTransform;

	private Transform thisTransform;

	public int moveSpeed;

	public Transform spidBotShootEff;

	public Transform spidBotBullet;

	private float currentTime;

	private float callTime;

	private float time;

	private bool animated;

	public AudioSource audio1;

	public AudioSource audio2;

	public SpidBotScript()
	{
		this.moveSpeed = 7;
		this.callTime = 2;
	}

	public virtual void Start()
	{
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		this.playerTransform = GameObject.FindWithTag("Player").transform;
	}

	public virtual void Update()
	{
		float x;
		// x is this object's x minus the player's; the bot is active strictly between -10 and 30.
		if ((x = this.thisTransform.position.x - this.playerTransform.position.x) < 30 && x > -10)
		{
			// animated keeps the sound and animation from restarting on every frame.
			if (!this.animated)
			{
				if (Player.soundSituation)
				{
					this.audio2.Play();
				}
				this.animation.Play("Armature_001Action");
				this.animated = true;
			}
			this.thisTransform.position += this.moveSpeed * Time.deltaTime * -this.thisTransform.right;
			// Shots also need x over 10, so the bot stops firing up close; with callTime 2 and a
			// last shot at 5, the next comes on the first frame after 7.
			if ((this.currentTime = Time.time) > this.time + this.callTime && x > 10)
			{
				this.time = this.currentTime;
				if (Player.soundSituation)
				{
					this.audio1.Play();
				}
				// The bullet spawns with no rotation.
				UnityEngine.Object.Instantiate(this.spidBotBullet, this.spidBotShootEff.transform.position, Quaternion.identity);
			}
		}
		else if (x < -10)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public virtual void CallTime(float tm)
	{
		this.callTime = tm;
	}

	public virtual void Main()
	{
	}
}
