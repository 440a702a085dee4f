/*
 * Shows a ticket-reward panel in one of three forms: a purchase with a formatted ticket count, a
 * daily reward, or an update bonus. Each form sets the title and count labels from inspector
 * strings. Every Show method also resets the texture timing state and activates the game object,
 * which makes the panel visible.
 */
using UnityEngine;

public class YamiTicketAnimationPanel : MonoBehaviour {
    public UITexture uiTexture;

    private float curTime;

    private float targetTime;

    private int textureIndex;

    public string buyText;

    public UILabel countLabel;

    public UILabel titleLabel;

    public GameObject labelSet;

    public string dailyTitle;

    public string dailyDesc;

    public string updateBonusTitle;

    public string updateBonusDesc;

    // 1枚のテクスチャの表示時間
    public float animaitonChangeTime = 0.7f;

    // 演出再生を一旦止めるか
    public bool bAnimaiton = true;

    /// <summary>
    /// Receives the ticket count in its {0} slot, so with the default a count of 3 reads "3 count
    /// Get".
    /// </summary>
    public string textFormat = "{0} count Get";

    private void Start ()
    {
    }

    private void Update ()
    {
    }

    private void OnEnable()
    {
    }

    public void ShowAnimation(int ticketCount)
    {
        // ラベルに反映
        countLabel.text = string.Format(textFormat,ticketCount);
        titleLabel.text = buyText;

        // 初期化
        textureIndex = 0;
        curTime = 0f;
        targetTime = animaitonChangeTime;


        gameObject.SetActive(true);
    }

    public void ShowDailyAnimation()
    {
        countLabel.text = dailyDesc;
        titleLabel.text = dailyTitle;

        // 初期化
        textureIndex = 0;
        curTime = 0f;
        targetTime = animaitonChangeTime;

        gameObject.SetActive(true);
    }

    public void ShowUpdateBonusAnimation(int ticketCount)
    {
        // ラベルに反映
        countLabel.text = updateBonusDesc;
        titleLabel.text = updateBonusTitle;

        // 初期化
        textureIndex = 0;
        curTime = 0f;
        targetTime = animaitonChangeTime;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// YamiAnimationCloseButton refuses to close the panel while this returns true.
    /// </summary>
    public bool IsPlaying()
    {
        return false;
    }



}
