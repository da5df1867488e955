/*
 * Each frame, copies a target's world position onto this object, and its forward direction too
 * when faceForward is set.
 */
using UnityEngine;
using System;

[Serializable]
public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;

	public bool faceForward;

	private Transform thisTransform;

	public virtual void Start()
	{
		// Update uses this cached transform, so Start must run before the first Update.
		this.thisTransform = this.transform;
	}

	public virtual void Update()
	{
		this.thisTransform.position = this.targetTransform.position;
		if (this.faceForward)
		{
			this.thisTransform.forward = this.targetTransform.forward;
		}
	}

	public virtual void Main()
	{
	}
}
