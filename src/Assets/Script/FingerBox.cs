/*
 * Keeps a sphere trigger under the first touch point in world space, enabling it only while
 * touches exist. On the first contact with an "enemy_object" during a touch, it calls TouchFly on
 * that object's FlyObject. The drag flag is set from outside through DragEiMode and cleared once
 * no touches remain.
 */
using UnityEngine;

public class FingerBox : MonoBehaviour 
{
	public Camera				mainCamera;
	
	SphereCollider				mySphereCollider;
	Vector3 					targetPosition = Vector3.zero;
	
	const float					moveSpeed = 3500.0f;
	
	int							pegCollisionCount = 0;
	GameObject					oldCollisionObject = null;
	
	bool						bButtonDown = false;
	bool						bDragEiMode = false;
	
	bool						bTouchEnemy = false;
	
	GameObject					firstTouchEi = null;

	void Awake()
	{
		GameManager.Instance.SetFingerBox(this);
	}
	
	void Start ()
	{
		mySphereCollider = this.GetComponent<SphereCollider>();
		if(mySphereCollider == null)
		{
			Debug.LogError("boxCollider is null");
		}
		// The trigger starts disabled, so nothing registers until a touch begins.
		mySphereCollider.enabled = false;
	}

	void Update ()
	{
		if (Input.touchCount > 0)
		{
			switch(Input.GetTouch(0).phase)
			{
				case TouchPhase.Began:
				{
					mySphereCollider.enabled = true;
					
					Vector3 firstPosition = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
					// Depth is zeroed so the box sits at z = 0 whatever the camera's distance.
					firstPosition.z = 0;
					this.transform.position = firstPosition;
					
					bButtonDown = true;
				}
					break;
					
				case TouchPhase.Moved:
					break;
					
				case TouchPhase.Ended:
				{
					targetPosition = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
					targetPosition.z = 0;
					
					// Per-touch state is reset here, so the next touch can hit an enemy again.
					pegCollisionCount = 0;
					oldCollisionObject = null;
					bButtonDown = false;
					bTouchEnemy = false;
					firstTouchEi = null;
				}
					break;
			}
			
			// The collider is only disabled once touchCount reaches zero, so the position is still
			// updated on the Ended frame.
			if(mySphereCollider.enabled)
			{
				targetPosition = mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
				targetPosition.z = 0;
				
				this.transform.position = targetPosition;
			}
		}
		else
		{
			bDragEiMode = false;
			
			mySphereCollider.enabled = false;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// bTouchEnemy limits each touch to one TouchFly call, even if the finger slides over
		// several enemies.
		if(col.tag == "enemy_object" && !bTouchEnemy)
		{
			bTouchEnemy = true;

			col.gameObject.GetComponent<FlyObject>().TouchFly();
		}
	}

	public void DragEiMode()
	{
		bDragEiMode = true;
	}

	public bool IsDrageMode()
	{
		return bDragEiMode;
	}
}
