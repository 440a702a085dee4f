/*
 * One detail page: SetShowItem fills the labels and the texture for an ei, and GetEiIndex reports
 * which ei was last shown.
 */
using UnityEngine;

// 図鑑詳細の一ページ
public class EiDetailItem : MonoBehaviour
{
	public UITexture uiTexture;
	public UILabel expLabel;
	public UILabel coinLabel;
	public UILabel countLabel;
	public UILabel nameLabel;
	public UILabel descLabel;

	EiObject.EI_INDEX eiIndex;

	public void SetShowItem(EiObject.EI_INDEX index, int exp, int coin, int count, string name, string desc)
	{
		eiIndex = index;
		uiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetEiTexture(index);
		expLabel.text = exp.ToString();
		coinLabel.text = coin.ToString();
		countLabel.text = count.ToString();
		nameLabel.text = name;
		descLabel.text = desc;
	}

	/// <summary>
	/// Before any SetShowItem this returns the enum's default value.
	/// </summary>
	public EiObject.EI_INDEX GetEiIndex()
	{
		return eiIndex;
	}
}
