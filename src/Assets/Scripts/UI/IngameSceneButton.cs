/*
 * Leaves the current screen by destroying two panels, freeing unused assets and memory, and
 * loading the named main scene.
 */
using UnityEngine;
using System;

public class IngameSceneButton : MonoBehaviour {

    public GameObject minatoPanel;
    public GameObject parentPanel;
    
    void OnClick()
    {
        Destroy(minatoPanel);
        Destroy(parentPanel);
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Application.LoadLevel("mainScene_new");
    }
}
