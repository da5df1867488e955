/*
 * Destroys a container once it has no children left; coin containers are also destroyed once the
 * player is more than 40 units past them on x.
 */
using UnityEngine;
using System;

[Serializable]
public class PrefabChildControl : MonoBehaviour
{
	private Transform thisTransform;

	private Transform playerTransform;

	public virtual void Start()
	{
		this.thisTransform = (Transform)this.GetComponent(typeof(Transform));
		this.playerTransform = GameObject.FindWithTag("Player").transform;
	}

	public virtual void LateUpdate()
	{
		if (this.thisTransform.childCount < 1)
		{
			UnityEngine.Object.Destroy(this.thisTransform.gameObject);
		}
		if (this.tag == "Coin Prefabs")
		{
			// Example: player at x 100 and container at 55 give 45, which is over 40, so the
			// container is destroyed.
			if (this.playerTransform.position.x - this.thisTransform.position.x <= 40)
			{
				return;
			}
			UnityEngine.Object.Destroy(this.thisTransform.gameObject);
			return;
		}
	}

	public virtual void Main()
	{
	}
}
