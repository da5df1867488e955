/*
 * Pins this object to the player every frame, with the same x and z and a y 0.2 units below the
 * player's.
 */
using UnityEngine;
using System;

[Serializable]
public class Rocket : MonoBehaviour
{
	private Transform playerTransform;

	public virtual void Start()
	{
		this.playerTransform = GameObject.FindWithTag("Player").transform;
	}

	public virtual void Update()
	{
		Vector3 vector;
		Vector3 vector2;
		Vector3 vector3;
		// Each axis is written back separately, so the values from one step are kept in the next.
		vector = this.transform.position;
		vector.x = this.playerTransform.position.x;
		this.transform.position = vector;
		vector2 = this.transform.position;
		// Example: a player at y 3 puts this object at y 2.8.
		vector2.y = this.playerTransform.position.y - 0.2f;
		this.transform.position = vector2;
		vector3 = this.transform.position;
		vector3.z = this.playerTransform.position.z;
		this.transform.position = vector3;
	}

	public virtual void Main()
	{
	}
}
