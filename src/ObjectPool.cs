using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive copies of a prefab: one is handed out placed and activated, and a released one is free
/// again.
/// </summary>
public class ObjectPool
{
	private List<GameObject> freeElements = new List<GameObject>();

	public ObjectPool(GameObject prefab, int size)
	{
		for (int i = 0; i < size; i++)
		{
			GameObject element = (GameObject) Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
			element.SetActive(false);
			freeElements.Add(element);
		}
	}

	/// <summary>
	/// Gives null when every copy is in use.
	/// </summary>
	public GameObject GetElement(Vector3 position)
	{
		if (freeElements.Count == 0)
			return null;
		
		GameObject element = freeElements[0];
		freeElements.RemoveAt(0);
		element.transform.position = position;
		element.SetActive(true);
		return element;
	}

	public void ReleaseElement(GameObject element, bool deactivate)
	{
		if (deactivate)
			element.SetActive(false);
		
		freeElements.Add(element);
	}
}
