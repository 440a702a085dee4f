/*
 * Shows one item's texture at its native pixel size with the owned count as a label.
 */
using UnityEngine;

public class StartDryPanelItem : MonoBehaviour {

    public UILabel countLabel;
    public UITexture uiTexture;

    public void SetItem(CookItem.COOKITEM index, int count)
    {
        uiTexture.mainTexture = GameManager.Instance.GetEiTextureManager().GetItemTexture(index);

        uiTexture.MakePixelPerfect();

        countLabel.text = count.ToString();
    }
}
