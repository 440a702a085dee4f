/*
 * One result row: SetItem shows the ei's texture from EiTextureManager and its count, and shows
 * newIcon only when bNew is true.
 */
using UnityEngine;

// リザルトに並ぶえい一行
public class EiResultItem : MonoBehaviour
{
	public UITexture uiTexture;
	public UILabel countLabel;
	public GameObject newIcon;

	public void SetItem(EiObject.EI_INDEX index, int count, bool bNew)
	{
		uiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetEiTexture(index);
		countLabel.text = count.ToString();
		newIcon.SetActive(bNew);
	}
}
