using UnityEngine;
using System;

/// <summary>
/// Keeps the light over the player in x and z, while its own height stays as placed.
/// </summary>
[Serializable]
public class PlayerLight : MonoBehaviour
{
	private Transform playerTransform;

	public virtual void Start()
	{
		this.playerTransform = GameObject.FindWithTag("Player").transform;
	}

	/// <summary>
	/// LateUpdate follows the player after this frame's movement.
	/// </summary>
	public virtual void LateUpdate()
	{
		float x;
		Vector3 vector;
		float z;
		Vector3 vector2;
		x = this.playerTransform.position.x;
		vector = this.transform.position;
		vector.x = x;
		this.transform.position = vector;
		z = this.playerTransform.position.z;
		vector2 = this.transform.position;
		vector2.z = z;
		this.transform.position = vector2;
	}

	public virtual void Main()
	{
	}
}
