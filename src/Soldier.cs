/*
 * Turns this object toward the player while the player is in range on x and fires a bullet on a
 * fixed interval. Start caches both transforms and the start time, LateUpdate aims and fires, and
 * CallTime replaces the interval.
 */
using UnityEngine;
using System;

[Serializable]
public class Soldier : MonoBehaviour
{
	private float dist;

	private Transform thisTransform;

	private Transform playerTransform;

	public float callTime;

	private float time;

	private float currentTime;

	private float deltaTime;

	public int rotationSpeed;

	public Transform soldierShootEff;

	public Transform soldierBullet;

	public Soldier()
	{
		this.callTime = 4;
		this.rotationSpeed = 3;
	}

	public virtual void Start()
	{
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		this.playerTransform = (Transform)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(Transform));
		this.time = Time.time;
	}

	public virtual void LateUpdate()
	{
		Quaternion targetRotation;
		this.dist = this.thisTransform.position.x - this.playerTransform.position.x;
		// Active only when less than 30 units ahead of the player and less than 10 behind; soldier
		// at 50 and player at 25 give 25, which is in range.
		if (this.dist >= 30 || this.dist <= -10)
		{
			return;
		}
		this.deltaTime = Time.deltaTime;
		this.currentTime = Time.time;
		// The look rotation is turned 180 degrees about y, so the model's back axis faces the
		// player.
		targetRotation = Quaternion.LookRotation(this.playerTransform.position - this.thisTransform.position) * Quaternion.Euler(0, 180, 0);
		// Lerping by rotationSpeed times frame time eases toward the target; at 3 and 60 fps each
		// frame covers about 5 percent.
		this.thisTransform.rotation = Quaternion.Lerp(this.thisTransform.rotation, targetRotation, this.rotationSpeed * this.deltaTime);
		// Fires only after more than callTime seconds since the last shot or Start; time is reset
		// on each shot.
		if (this.currentTime <= this.time + this.callTime)
		{
			return;
		}
		this.time = this.currentTime;
		this.animation.Play("Idle");
		if (Player.soundSituation)
		{
			this.audio.Play();
		}
		// The bullet spawns at the muzzle point with the prefab's own rotation, not the soldier's.
		UnityEngine.Object.Instantiate(this.soldierBullet, this.soldierShootEff.transform.position, this.soldierBullet.rotation);
	}

	public virtual void CallTime(float tm)
	{
		this.callTime = tm;
	}

	public virtual void Main()
	{
	}
}
