/*
 * Registers itself with the game manager on Awake, then starts hidden.
 */
using UnityEngine;

public class InGamePanel : MonoBehaviour {
	
    
	// Use this for initialization
	void Awake () {
        GameManager.Instance.SetIngamePanel(this);
        gameObject.SetActive(false);
	}
	
	void Start () {
	
	}

    void Update()
    {
    }
}
