/*
 * After each frame's updates, keeps this object over the player on x and z while leaving its own y
 * unchanged.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerLight : MonoBehaviour
{
	private Transform playerTransform;

	public virtual void Start()
	{
		// Start needs an object tagged Player in the scene.
		this.playerTransform = GameObject.FindWithTag("Player").transform;
	}

	public virtual void LateUpdate()
	{
		Vector3 vector;
		Vector3 vector2;
		vector = this.transform.position;
		vector.x = this.playerTransform.position.x;
		this.transform.position = vector;
		// Position is read again here so the x just written is kept when z is set.
		vector2 = this.transform.position;
		vector2.z = this.playerTransform.position.z;
		this.transform.position = vector2;
	}

	public virtual void Main()
	{
	}
}
