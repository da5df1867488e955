/*
 * Destroys its game object timeOut seconds after it awakes, detaching its children first when
 * detachChildren is set so they remain.
 */
using UnityEngine;
using System;

[Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
	public float timeOut;

	public bool detachChildren;

	public TimedObjectDestructor()
	{
		this.timeOut = 1.0f;
	}

	public virtual void Awake()
	{
		// Scheduled in Awake, so changing timeOut after that has no effect.
		this.Invoke("DestroyNow", this.timeOut);
	}

	public virtual void DestroyNow()
	{
		if (this.detachChildren)
		{
			this.transform.DetachChildren();
		}
		UnityEngine.Object.DestroyObject(this.gameObject);
	}

	public virtual void Main()
	{
	}
}
