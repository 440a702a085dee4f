// Stand-in for NGUI 2 (Tasharen Entertainment): the widgets, grid, draggable panel, centring, buttons, checkbox, input
// and popup list the scripts use, working without rendering. Clicks come from the host through UICamera.Click.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	// NGUI scales the widget to the texture's size in pixels
	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
		}
	}
}

public class UIPanel : MonoBehaviour
{
}

// Lays out the active children in child order (by name when sorted): x = cellWidth * i, or y = -cellHeight * i.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name));

		for (int i = 0; i < list.Count; i++)
		{
			float depth = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, depth) : new Vector3(0f, -cellHeight * i, depth);
		}
	}
}

// A clipped panel whose content is dragged. Its clipping area stays where the panel was first used (its "home");
// moving the panel moves the content under it.
public class UIDraggablePanel : MonoBehaviour
{
	bool placed;
	Vector3 home;

	Vector3 Home
	{
		get
		{
			if (!placed)
			{
				placed = true;
				home = transform.localPosition;
			}
			return home;
		}
	}

	// the centre of the clipping area, in world space
	internal Vector3 ClipCentre
	{
		get { return transform.parent == null ? Home : transform.parent.TransformPoint(Home); }
	}

	public void MoveRelative(Vector3 relative)
	{
		home = Home; // the first use fixes home
		transform.localPosition += relative;
	}

	public void ResetPosition()
	{
		transform.localPosition = Home;
	}
}

// Sits on the grid: picks the child nearest the draggable panel's centre and moves the panel so that child is centred.
public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIDraggablePanel drag = null;
		for (Transform t = transform; t != null && drag == null; t = t.parent)
		{
			drag = t.GetComponent<UIDraggablePanel>();
		}
		if (drag == null)
		{
			Debug.LogWarning("UICenterOnChild requires UIDraggablePanel on a parent object in order to work");
			return;
		}

		Vector3 centre = drag.ClipCentre;
		float min = float.MaxValue;
		Transform closest = null;
		foreach (Transform t in transform)
		{
			float sqrDist = (t.position - centre).sqrMagnitude;
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}

		if (closest == null)
		{
			mCenteredObject = null;
			return;
		}
		mCenteredObject = closest.gameObject;
		Transform dt = drag.transform;
		dt.localPosition = dt.localPosition - (dt.InverseTransformPoint(closest.position) - dt.InverseTransformPoint(centre));
	}
}

// A disabled button has its collider disabled, so clicks no longer reach it.
public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider col = collider; return col != null && col.enabled; }
		set
		{
			Collider col = collider;
			if (col != null) col.enabled = value;
		}
	}
}

// A click sets the target active or inactive (state).
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null) target.SetActive(state);
	}
}

public class UIImageButton : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	bool mChecked;
	bool mStarted;

	// set before Start, it also becomes the starting state, as in NGUI
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			mChecked = value;
			if (!mStarted) startsChecked = value;
		}
	}

	void Awake()
	{
		mChecked = startsChecked;
	}

	void Start()
	{
		mStarted = true;
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

// Typing sets text (shown by label); the host's Submit() is the Enter key: UIInput.current is set while the
// message functionName ("OnSubmit") goes to eventReceiver (or this object).
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value;
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = value;
		}
	}

	public void Submit()
	{
		current = this;
		(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = null;
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) selection = items[0];
	}
}

public class UICamera : MonoBehaviour
{
	// Host helper: a tap on go. Sends "OnClick" unless go is inactive in the hierarchy or its collider is disabled;
	// returns whether it was sent.
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.collider;
		if (col != null && !col.enabled) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// Host helper: a finger that drags across go by delta and lifts. The draggable panel that holds go moves with it;
	// as the finger lifts, the centring grid under that panel centres its nearest child. Returns whether a panel moved.
	public static bool Swipe(GameObject go, Vector2 delta)
	{
		UIDraggablePanel drag = null;
		for (Transform t = go != null && go.activeInHierarchy ? go.transform : null; t != null && drag == null; t = t.parent)
		{
			drag = t.GetComponent<UIDraggablePanel>();
		}
		if (drag == null) return false;
		drag.MoveRelative(new Vector3(delta.x, delta.y, 0f));
		UICenterOnChild center = drag.GetComponentInChildren<UICenterOnChild>();
		if (center != null) center.Recenter();
		return true;
	}
}

public static class NGUITools
{
	// The stand-in's cameras see every layer: a camera on that layer if there is one, else the first active camera.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera found = null;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = (Camera)o;
			if (!cam.enabled) continue;
			if (cam.gameObject.layer == layer) return cam;
			if (found == null) found = cam;
		}
		return found;
	}
}
