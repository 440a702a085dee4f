/*
 * Registers the start panel with the game manager, shows the help panel on a first game, and plays
 * the normal music whenever the panel is enabled. Update hands out ticket bonuses once the UI
 * panel manager exists: the update bonus once per component lifetime, the daily bonus once per
 * enable.
 */
using UnityEngine;

public class StartPanel : MonoBehaviour {

    bool bCheckDailyBonus;
    /// <summary>
    /// Never reset after it turns true, unlike bCheckDailyBonus, which OnEnable clears.
    /// </summary>
    bool bCheckUpdateBonus;

	// Use this for initialization
	void Awake () {

        GameManager.Instance.SetStartPanel(this);
	}

    void Start()
    {
        if (DataManager.Instance.IsFirstGame())
        {
            GameObject newPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.HELP);
            newPanel.GetComponent<HelpPanel>().FirstShowPanel();
        }
    }
	
	// Update is called once per frame
	void Update () {


        if (!bCheckUpdateBonus)
        {
            if (GameManager.Instance.GetUiPanelManager() != null)
            {

                // Gives 12 tickets, marks the bonus done and clears the daily flag; setting
                // bCheckDailyBonus keeps the daily bonus from also firing this frame.
                if (DataManager.Instance.IsUpdateBonus201() == false && DataManager.Instance.IsFirstGame() == false)
                {
                    DataManager.Instance.AddTicket(12);
                    GameObject tPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_ANIMATION);
                    tPanel.GetComponent<YamiTicketAnimationPanel>().ShowUpdateBonusAnimation(12);

                    DataManager.Instance.UpdateBonus201Done();
                    StatisticsManager.Instance.DailyPlayFlagOff();
                    bCheckDailyBonus = true;
                }

                bCheckUpdateBonus = true;                
            }
        }

        
        if (!bCheckDailyBonus)
        {
            if (GameManager.Instance.GetUiPanelManager() != null)
            {

                // A daily reward adds one ticket and clears the flag so re-enabling the panel does
                // not award it again.
                if (StatisticsManager.Instance.IsDailyPlay() == true && DataManager.Instance.IsFirstGame() == false)
                {
                    DataManager.Instance.AddTicket(1);
                    GameObject tPanel = GameManager.Instance.GetUiPanelManager().PopupPanel(UiPanelManager.UI_PANEL.YAMI_ANIMATION);
                    tPanel.GetComponent<YamiTicketAnimationPanel>().ShowDailyAnimation();
                    StatisticsManager.Instance.DailyPlayFlagOff();
                    
                }

                bCheckDailyBonus = true;
            }
        }
	}

    void OnEnable()
    {
        if (GameManager.Instance.GetSoundManager())
        {
            GameManager.Instance.GetSoundManager().PlayBGM(SoundManager.BGM_SOUND_TYPE.BGM_NORMAL);
        }

        bCheckDailyBonus = false;
    }

}
