using UnityEngine;

public class LineRendererHelper : MonoBehaviour {

    LineRenderer _lineRenderer;

    public GameObject startPoint;
    public GameObject endPoint;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
    }
}
