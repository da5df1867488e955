/*
 * Aims and fires like Soldier, but for pooled endless-mode units: it reads the player and fire
 * interval from PlayerEndless statics, and hands its parent back to the soldier pool once the
 * player is more than 50 units past it. OnEnable reloads the interval and restarts the shot timer
 * on every reuse.
 */
using UnityEngine;
using System;

[Serializable]
public class SoldierEndless : MonoBehaviour
{
	private float dist;

	private Transform thisTransform;

	private float callTimePrivate;

	private float time;

	private float currentTime;

	private float deltaTime;

	public int rotationSpeed;

	public Transform soldierShootEff;

	public Transform soldierBullet;

	public SoldierEndless()
	{
		this.callTimePrivate = 5;
		this.rotationSpeed = 3;
	}

	public virtual void Start()
	{
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		this.time = Time.time;
	}

	public virtual void LateUpdate()
	{
		Quaternion targetRotation;
		this.dist = this.thisTransform.position.x - PlayerEndless.playerStaticTransform.position.x;
		if (this.dist >= 30 || this.dist <= -10)
		{
			// Out of range, it waits unless it is more than 50 units behind: a dist of -60
			// releases it, while 40 just returns.
			if (this.dist >= -50)
			{
				return;
			}
			// The parent object is released, so the pooled unit is the parent, not this object.
			PlayerEndless.instance.soldierPool.ReleaseElement(this.gameObject.transform.parent.gameObject, true);
			return;
		}
		this.deltaTime = Time.deltaTime;
		this.currentTime = Time.time;
		targetRotation = Quaternion.LookRotation(PlayerEndless.playerStaticTransform.position - this.thisTransform.position) * Quaternion.Euler(0, 180, 0);
		this.thisTransform.rotation = Quaternion.Lerp(this.thisTransform.rotation, targetRotation, this.rotationSpeed * this.deltaTime);
		if (this.currentTime <= this.time + this.callTimePrivate)
		{
			return;
		}
		this.time = this.currentTime;
		this.animation.Play("Idle");
		if (PlayerEndless.soundSituation)
		{
			this.audio.Play();
		}
		UnityEngine.Object.Instantiate(this.soldierBullet, this.soldierShootEff.transform.position, this.soldierBullet.rotation);
	}

	/// <summary>
	/// Runs on every reuse from the pool, so a reused soldier waits a full interval before its
	/// first shot and uses the current PlayerEndless interval.
	/// </summary>
	public virtual void OnEnable()
	{
		this.time = Time.time;
		this.callTimePrivate = PlayerEndless.soldierCallTime;
	}

	public virtual void Main()
	{
	}
}
