/*
 * Registers itself with GameManager in Awake and maps each EI_INDEX to a prefab by array position,
 * returning null past the end.
 */
using UnityEngine;

public class EiPrefabsManager : MonoBehaviour {

	public GameObject[] eiPrefabs;


	// Use this for initialization
	void Awake ()
    {
	    GameManager.Instance.SetEiPrefabsManager(this);
	}

    public GameObject GetEiPrefabs( EiObject.EI_INDEX _index )
    {
        if( eiPrefabs.Length <= (int)_index )
        {
            return null;
        }

        return eiPrefabs[(int)_index];
    }
}
