using UnityEngine;

public class ItemIndexNotify : MonoBehaviour {
    public UILabel _label;
	// Use this for initialization
	void Start () {
        // Only logs a missing label; nothing else follows.
        if (_label == null)
        {
            Debug.Log("uilabel is null");
            return;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
