/*
 * Handles a peg that holds item objects as children. ReleasePeg detaches and collects every child
 * not named "childPeg", then hands the peg back to the spawn manager. DropChildEi drops only
 * children that are not fading out and not rare.
 */
using UnityEngine;
using System.Collections.Generic;

public class PegObject : MonoBehaviour
{
	void Start ()
	{
	}

	public void ReleasePeg ()
	{
		// The non-"childPeg" children are gathered into a list first, because detaching them
		// inside the loop would shift the child indices.
		if (transform.childCount > 1) {
			List<GameObject> dropEiList = new List<GameObject> ();
			for (int i = 0; i < transform.childCount; i++) {
				if (transform.GetChild (i).gameObject.name == "childPeg") {
					continue;
				}

				dropEiList.Add (transform.GetChild (i).gameObject);
			}

			foreach (var dropEi in dropEiList) {
				dropEi.transform.parent = null;
				dropEi.GetComponent<EiObject> ().CollectEi (true, Vector3.zero);
			}
		} else if (transform.childCount != 0 && transform.GetChild (0).gameObject.name != "childPeg") {
			transform.GetChild (0).GetComponent<EiObject> ().CollectEi (false, Vector3.zero);
			transform.GetChild (0).parent = null;
		}

		GameManager.Instance.GetEiSpawnManager ().ReleasePeg (gameObject);
	}

	/// <summary>
	/// Returns true when at least one child was dropped; "childPeg", fading and rare children are
	/// skipped.
	/// </summary>
	public bool DropChildEi ()
	{        
		if (transform.childCount == 0) {
			return false;
		}

		bool bDrop = false;
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).gameObject.name == "childPeg") {
				continue;
			}

			if (transform.GetChild (i).GetComponent<EiObject> ().IsFadeOut ()) {
				continue;
			}

			if (transform.GetChild (i).GetComponent<EiObject> ().bRareEi) {
				continue;
			}

			transform.GetChild (i).GetComponent<EiObject> ().Drop ();
			bDrop = true;
		}
		return bDrop;
	}

	void OnTriggerEnter (Collider col)
	{
		
	}
}
