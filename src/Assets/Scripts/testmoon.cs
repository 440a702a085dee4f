/*
 * Logs, once at start, the object's screen position as seen by the camera that renders its layer.
 */
using UnityEngine;

public class testmoon : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		Debug.Log (cam.WorldToScreenPoint(gameObject.transform.position));
	}
}
