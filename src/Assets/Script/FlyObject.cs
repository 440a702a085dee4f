/*
 * An enemy fly that homes in on a random hanging ei and, once on it, adds to that ei's musikui
 * time every frame it sits there. A target that is fading out or has fallen into the box counts as
 * gone, and a new one is picked. With none left, the fly rises off the top of the screen and is
 * handed back to the EnemySpawnManager given by Init, which must run before Update. A touch also
 * releases it.
 */
using UnityEngine;

// 洗濯物のえいにとまって食べる（虫食いにする）ハエ
public class FlyObject : MonoBehaviour
{
	const float FLY_SPEED = 300.0f;

	EnemySpawnManager enemyManager;
	GameObject targetEi = null;

	public void Init(EnemySpawnManager _manager)
	{
		enemyManager = _manager;
	}

	void Update()
	{
		if(IsTargetGone())
		{
			targetEi = GameManager.Instance.GetEiSpawnManager().GetRandomEiObject();
		}

		if(IsTargetGone())
		{
			// 食べるえいがいないので飛び去る
			transform.position += Vector3.up * FLY_SPEED * Time.deltaTime;
			if(GameManager.Instance.GetMainCamera().WorldToScreenPoint(transform.position).y > Screen.height)
			{
				enemyManager.ReleaseEnemy(gameObject);
			}
			return;
		}

		Vector3 targetPosition = targetEi.transform.position;
		// Keeps the fly on its own z, so only x and y close in.
		targetPosition.z = transform.position.z;
		Vector3 direction = targetPosition - transform.position;
		float move = FLY_SPEED * Time.deltaTime;

		// Moves at most FLY_SPEED*deltaTime along the line. At 300 and a 0.02 s frame that is 6
		// units, so a target 10 away ends 4 away. Within 6 the fly snaps onto the target.
		if(direction.magnitude > move)
		{
			transform.position += direction * (move / direction.magnitude);
		}
		else
		{
			// えいにとまって食べる
			transform.position = targetPosition;
			targetEi.GetComponent<EiObject>().AddMusikuiAttachTime(Time.deltaTime);
		}
	}

	bool IsTargetGone()
	{
		return targetEi == null || targetEi.GetComponent<EiObject>().IsFadeOut() || targetEi.GetComponent<EiObject>().IsFallInBox();
	}

	public void TouchFly()
	{
		GameManager.Instance.GetSoundManager().PlaySE(SoundManager.SE_SOUND_TYPE.SE_FLY_TOUCH);
		StatisticsManager.Instance.AddKillFlyObjectCount();
		enemyManager.ReleaseEnemy(gameObject);
	}
}
