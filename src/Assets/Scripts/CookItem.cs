/*
 * A shop cook item whose cookIndex becomes the base itemIndex on Start; itemCount is how much one
 * purchase adds.
 */
using UnityEngine;

public class CookItem : BaseItem
{
	public enum COOKITEM
	{
		NONE,
		HORUMON_A,
		MIZU_NOMASERU,
		NADENADESURU,
		HIPPATAKU,
		KOUGATSEISASERU,
		TOMODACHINI_DENWA,
		SAIMINKAKE,
	}

	public COOKITEM cookIndex;
	public int itemCount;

	protected override void OnStart()
	{
		itemIndex = (int)cookIndex;

		base.OnStart();
	}
}
