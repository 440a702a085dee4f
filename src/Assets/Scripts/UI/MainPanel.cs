using UnityEngine;

public class MainPanel : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Registered in Awake, so it is set before Start runs on scene objects.
        GameManager.Instance.SetMainPanel(this);
	}
}
