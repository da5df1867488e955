using UnityEngine;
using System;

/// <summary>
/// Pins the rocket to the player: the same x and z, and 0.2 units below the player's y.
/// </summary>
[Serializable]
public class Rocket : MonoBehaviour
{
	private Transform rocketPlacerTransform;

	public virtual void Start()
	{
		this.rocketPlacerTransform = GameObject.FindWithTag("Player").transform;
	}

	public virtual void Update()
	{
		float x;
		Vector3 vector;
		float y;
		Vector3 vector2;
		float z;
		Vector3 vector3;
		x = this.rocketPlacerTransform.position.x;
		vector = this.transform.position;
		vector.x = x;
		this.transform.position = vector;
		// The 0.2 offset keeps the rocket slightly below the player's origin.
		y = this.rocketPlacerTransform.position.y - 0.2f;
		vector2 = this.transform.position;
		vector2.y = y;
		this.transform.position = vector2;
		z = this.rocketPlacerTransform.position.z;
		vector3 = this.transform.position;
		vector3.z = z;
		this.transform.position = vector3;
	}

	public virtual void Main()
	{
	}
}
