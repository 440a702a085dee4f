/*
 * Frees unused assets and memory, then loads the title scene.
 */
using UnityEngine;
using System;

public class StartScene : MonoBehaviour {

	// Use this for initialization
	void Start () {

        Resources.UnloadUnusedAssets();
        GC.Collect();

        Application.LoadLevel("titleScene");
	}
}
