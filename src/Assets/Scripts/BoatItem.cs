using UnityEngine;

public class BoatItem : BaseItem
{
	public enum BOAT_ITEM
	{
		STAGE_0,
		STAGE_1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
	}

	public BOAT_ITEM boatIndex;

	// sprite names of the "character" child's UISprite: normal and ura (dark) illustration
	public string normalIllustName;
	public string darkIllustName;

	protected override void OnStart()
	{
		itemIndex = (int)boatIndex;

		base.OnStart();
	}

	public void ChangeCharacterIllust(bool bDark)
	{
		transform.FindChild("character").GetComponent<UISprite>().spriteName = bDark ? darkIllustName : normalIllustName;
	}

	public void Reset()
	{
		ChangeCharacterIllust(false);
	}
}
