/*
 * On Start, registers its new icon with DataManager and shows the icon when new eis exist.
 */
using UnityEngine;

// 図鑑ボタン：新しいえいのアイコンをDataManagerに渡す
public class CollectButton : MonoBehaviour
{
	public GameObject newIcon;

	void Start()
	{
		DataManager.Instance.SetNewCollectIcon(newIcon);
		newIcon.SetActive(DataManager.Instance.IsNewCollectEi());
	}
}
