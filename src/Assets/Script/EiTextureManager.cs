/*
 * Loads character and item textures from Resources by name, using enum values as indexes into name
 * arrays set in the inspector. It registers itself with GameManager on Awake.
 */
using UnityEngine;

public class EiTextureManager : MonoBehaviour 
{
	public string[]	textureNameList;
	public string[]	itemTextureNameList;

	void Awake()
	{
		GameManager.Instance.SetEiTextureManager(this);
	}

	void Update ()
	{
	}

	public Texture GetEiTexture(EiObject.EI_INDEX index)
	{
		string root = "Minoneco/Character/";
		
		Texture texture = Resources.Load(root+textureNameList[(int)index]) as Texture;
		// A failed load is logged but null is still returned to the caller.
		if(texture == null)
			Debug.LogError(string.Format("texutre is null = {0}", root+textureNameList[(int)index]));
		
		return texture;
	}

	public Texture GetItemTexture(CookItem.COOKITEM index)
	{
		string root = "Minoneco/Item/";
		
		// Item enum values start at one, so value 1 reads element 0 of the item name list.
		Texture texture = Resources.Load(root+itemTextureNameList[(int)index-1]) as Texture;
		
		return texture;
	}
}
