/*
 * Serializable group of scene objects switched together: ShowObject activates every entry and
 * DisableObject deactivates every entry.
 */
using UnityEngine;

[System.Serializable]
public class OrenoMinatoObject
{
	public GameObject[] minatoObjectList;
	
	public void ShowObject()
	{
		foreach( GameObject o in minatoObjectList )
		{
			o.SetActive(true);
		}
	}
	
	public void DisableObject()
	{
		foreach( GameObject o in minatoObjectList )
		{
			o.SetActive(false);
		}
	}
	
}
