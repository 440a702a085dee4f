// 続きから遊ぶための猫一匹分の保存データ
[System.Serializable]
public class EiObjectParam
{
	public EiObject.EI_INDEX	index;
	/// <summary>
	/// False when the slot's ei had left the line at save time.
	/// </summary>
	public bool					bShow;
	public int					myChangeTimeSecond;
	public float				changeBadEiTime;
	public bool					bChanged;
}
