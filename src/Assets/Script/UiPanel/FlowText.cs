/*
 * Text that SpawnAt reactivates and places, locally or in world space, with Text and TextColor;
 * Update then lifts it and fades it. Over FLOW_TIME of 1.5 s it rises 90 local units at 60 per
 * second while alpha falls from 1 to 0 (0.5 at 0.75 s), then it deactivates itself for reuse.
 * SpawnAt restores the scale cached in Awake and restarts the timer.
 */
using UnityEngine;

// 画面上に浮かんで消える文字（UISpawnManagerのプールで使い回す）
public class FlowText : MonoBehaviour
{
	const float FLOW_TIME = 1.5f;
	const float FLOW_SPEED = 60.0f;

	public string Text;
	public Color TextColor = Color.white;

	UILabel label;
	Vector3 originalScale;
	float curTime;

	void Awake()
	{
		label = GetComponentInChildren<UILabel>();
		originalScale = transform.localScale;
	}

	public void SpawnAt(GameObject owner, Vector3 position, Transform parent, bool bLocalPosition)
	{
		gameObject.SetActive(true);
		transform.parent = parent;
		transform.localScale = originalScale;
		if(bLocalPosition)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
		label.text = Text;
		label.color = TextColor;
		curTime = 0.0f;
	}

	void Update()
	{
		curTime += Time.deltaTime;
		transform.localPosition += Vector3.up * FLOW_SPEED * Time.deltaTime;

		Color color = TextColor;
		color.a = 1.0f - curTime / FLOW_TIME;
		label.color = color;

		if(curTime >= FLOW_TIME)
		{
			gameObject.SetActive(false);
		}
	}
}
