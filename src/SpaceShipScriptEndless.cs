/*
 * Pooled endless-mode ship: each enable starts an endless back-and-forth tween along z and a
 * once-per-second distance check. The check returns it to the space pool once it is more than 50
 * units behind the player, and disabling it kills its tweens.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

[Serializable]
public class SpaceShipScriptEndless : MonoBehaviour
{
	private float dist;

	private Transform thisTransform;

	public virtual void Start()
	{
		if (PlayerEndless.soundSituation)
		{
			this.audio.Play();
		}
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
	}

	public virtual void DistanceControl()
	{
		this.dist = this.thisTransform.position.x - PlayerEndless.playerStaticTransform.position.x;
		if (this.dist >= -50)
		{
			return;
		}
		PlayerEndless.instance.spacePool.ReleaseElement(this.gameObject, true);
		// Stops the repeating check; OnEnable starts a new one when the ship is reused.
		this.CancelInvoke();
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnable()
	{
		TweenParms tweenParms;
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		float z = this.transform.position.z;
		tweenParms = new TweenParms();
		// Ships below z -4 move toward positive z and the others toward negative z; Prop's true
		// flag makes the offset relative to the current position.
		if (z < -4)
		{
			// Range(15, 20) on ints gives 15 to 19.
			tweenParms.Prop("position", new Vector3(0, 0, UnityEngine.Random.Range(15, 20)), true);
		}
		else
		{
			tweenParms.Prop("position", new Vector3(0, 0, UnityEngine.Random.Range(-15, -20)), true);
		}
		tweenParms.Ease(EaseType.EaseInOutSine);
		// Yoyo with -1 loops plays forever, out and back.
		tweenParms.Loops(-1, LoopType.Yoyo);
		HOTween.To(this.gameObject.transform, PlayerEndless.spaceTweenTime, tweenParms);
		// Distance is checked once a second, starting after one second, rather than every frame.
		this.InvokeRepeating("DistanceControl", 1, 1);
	}

	public virtual void OnDisable()
	{
		Holoville.HOTween.HOTween.Kill(this.gameObject.transform);
	}

	public virtual void Main()
	{
	}
}
