/*
 * Pooled endless-mode turret: each enable spins its first child a full turn about y forever in a
 * random direction and starts a once-per-second distance check. The check releases it to the
 * turret pool once it is more than 50 units behind the player, and disabling it kills the child's
 * tween.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

[Serializable]
public class TurretScriptEndless : MonoBehaviour
{
	private float dist;

	private Transform thisTransform;

	public virtual void Start()
	{
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		if (PlayerEndless.soundSituation)
		{
			this.audio.Play();
		}
	}

	public virtual void DistanceControl()
	{
		this.dist = this.thisTransform.position.x - PlayerEndless.playerStaticTransform.position.x;
		if (this.dist >= -50)
		{
			return;
		}
		PlayerEndless.instance.turretPool.ReleaseElement(this.gameObject, true);
		// Stops the repeating check; the next OnEnable starts a fresh one.
		this.CancelInvoke();
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnable()
	{
		TweenParms tweenParms;
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		tweenParms = new TweenParms();
		// Range(0, 2) on ints gives 0 or 1, so each direction has even odds.
		if (UnityEngine.Random.Range(0, 2) != 0)
		{
			tweenParms.Prop("rotation", new Vector3(0, 360, 0), true);
		}
		else
		{
			tweenParms.Prop("rotation", new Vector3(0, -360, 0), true);
		}
		tweenParms.Ease(EaseType.Linear);
		// A relative 360 degrees with linear ease and Restart gives a steady spin of one turn per
		// turretTweenTime seconds.
		tweenParms.Loops(-1, LoopType.Restart);
		HOTween.To(this.gameObject.transform.GetChild(0), PlayerEndless.turretTweenTime, tweenParms);
		this.InvokeRepeating("DistanceControl", 1, 1);
	}

	public virtual void OnDisable()
	{
		// This must be the same first child the tween was started on, or the spin keeps running.
		Holoville.HOTween.HOTween.Kill(this.gameObject.transform.GetChild(0));
	}

	public virtual void Main()
	{
	}
}
