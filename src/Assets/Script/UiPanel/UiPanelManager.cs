/*
 * Creates popup panels from prefabs in the Resources "Panel" folder, parents them to uiRoot with a
 * depth chosen by type, and tracks each created panel in a list so callers can ask whether any
 * popup is open. Panels should be closed through NotifyAndDestroy or CloseWaitPanel so the list
 * and the stored wait, level-up and result references are cleared. Opening and closing a panel
 * both unload unused assets and force a garbage collection. The IsPopup checks also count any
 * active object in staticPanelList as an open popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiPanelManager : MonoBehaviour {

    /// <summary>
    /// Each value maps to one prefab path in LoadPrefab and to one depth case in PopupPanel.
    /// </summary>
    public enum UI_PANEL
    {
        HELP = 0,
        ORENOMINATO,
        COIN,
        LEVELUP,
        MISSION,
        POPUP_MESSAGE,
        YAMI_ANIMATION,
        YAMI_SHOP,
        COLLECTION,
        WAIT,
        RESULT,
        SCREENSHOTPANEL,
        CAMERA_DESC,
        GET_EI,
        START_DRYPANEL,
    }

    public GameObject uiRoot;

    public GameObject[] staticPanelList;

    /// <summary>
    /// Holds panels made by PopupPanel that have not yet been closed through NotifyAndDestroy or
    /// AllPanelClose. Its Count drives IsPopupPanel and its variants.
    /// </summary>
    private List<GameObject> panelList;

    /// <summary>
    /// Only the most recent panel of each of these types is remembered; opening a second one
    /// overwrites the reference.
    /// </summary>
    private GameObject waitPanel;
    private GameObject levelPanel;
    private GameObject resultPanel;

    private void Awake ()
    {
        GameManager.Instance.SetUiPanelManager(this);
        panelList = new List<GameObject>();
    }

    private void Update ()
    {

    }

    public GameObject PopupPanel(UI_PANEL type)
    {
        // Assets no longer referenced are released and a full collection is forced before the new
        // prefab is loaded, so every popup pays for a collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        GameObject prefab = LoadPrefab(type);
        GameObject panel  = (GameObject)Instantiate(prefab);
        // Assigning parent keeps the world transform. The local position and scale are overwritten
        // just below, so placement comes only from the switch.
        panel.transform.parent = uiRoot.transform;
        // Only z differs for most types: -400 for message and wait panels, -300 for help, coin and
        // animation panels, -200 for the shop, -100 for the start panel (also raised 50 units), 0
        // for the get panel, and -150 for the rest.
        switch(type)
        {
            case UI_PANEL.POPUP_MESSAGE:
            case UI_PANEL.WAIT:
                panel.transform.localPosition = new Vector3(0, 0, -400);
                break;
            case UI_PANEL.HELP:
            case UI_PANEL.ORENOMINATO:
            case UI_PANEL.COIN:
            case UI_PANEL.YAMI_ANIMATION:
                panel.transform.localPosition = new Vector3(0, 0, -300);
                break;
            case UI_PANEL.YAMI_SHOP:
                panel.transform.localPosition = new Vector3(0, 0, -200);
                break;
            case UI_PANEL.START_DRYPANEL:
                panel.transform.localPosition = new Vector3(0, 50, -100);
                break;
            case UI_PANEL.GET_EI:
                panel.transform.localPosition = new Vector3(0, 0, 0);
                break;
            default:
                panel.transform.localPosition = new Vector3(0, 0, -150);
                break;
        }

        panel.transform.localScale = Vector3.one;

        panelList.Add(panel);

        if(type == UI_PANEL.WAIT)
        {
            waitPanel = panel;
        }

        if(type == UI_PANEL.LEVELUP)
        {
            levelPanel = panel;
        }

        if(type == UI_PANEL.RESULT)
        {
            resultPanel = panel;
        }

        return panel;
    }

    public GameObject LoadPrefab(UI_PANEL type)
    {
        // Computes the aspect ratio rounded to two places. For example, 1080/1920 = 0.5625 rounds
        // to 0.56, which sets panelType.
        float panelRat = (float)Screen.width / Screen.height;
        panelRat = (float)decimal.Round((decimal)panelRat, 2);

        bool panelType = false;
        if ( panelRat == 0.56f )
        {
            panelType = true;
        }

        GameObject panelPrefab = null;
        // A type with no case here returns a null prefab.
        switch (type)
        {
            case UI_PANEL.HELP:
                panelPrefab = Resources.Load("Panel/HelpPanel") as GameObject;
                break;

            case UI_PANEL.ORENOMINATO:
                panelPrefab = Resources.Load("Panel/KadaiPanel") as GameObject;
                break;

            case UI_PANEL.COIN:
                panelPrefab = Resources.Load("Panel/CoinPanel") as GameObject;
                break;

            case UI_PANEL.LEVELUP:
                panelPrefab = Resources.Load("Panel/LevelUpPanel") as GameObject;
                break;

            case UI_PANEL.MISSION:
                panelPrefab = Resources.Load("Panel/MissionPanel") as GameObject;
                break;

            case UI_PANEL.POPUP_MESSAGE:
                panelPrefab = Resources.Load("Panel/PopupMessagePanel") as GameObject;
                break;

            case UI_PANEL.YAMI_ANIMATION:
                panelPrefab = Resources.Load("Panel/YamiTicketAnimationPanel") as GameObject;
                break;

            case UI_PANEL.YAMI_SHOP:
                panelPrefab = Resources.Load("Panel/YamiTicketPanel") as GameObject;
                break;

            case UI_PANEL.COLLECTION:
                panelPrefab = Resources.Load("Panel/CollectPanel") as GameObject;
                break;

            case UI_PANEL.WAIT:
                panelPrefab = Resources.Load("Panel/WaitPanel") as GameObject;
                break;

            case UI_PANEL.RESULT:
                panelPrefab = Resources.Load("Panel/ResultPanel") as GameObject;
                break;

            case UI_PANEL.SCREENSHOTPANEL:
                panelPrefab = Resources.Load("Panel/ScreenShotPanel_default") as GameObject;
                break;

            case UI_PANEL.CAMERA_DESC:
                panelPrefab = Resources.Load("Panel/CameraDescPanel") as GameObject;
                break;

            case UI_PANEL.GET_EI:
                panelPrefab = Resources.Load("Panel/GetEiPanel") as GameObject;
                break;
            case UI_PANEL.START_DRYPANEL:
                panelPrefab = Resources.Load("Panel/StartDryPanel") as GameObject;
                break;
        }

        return panelPrefab;
    }

    // レベルアップのパネルが表示しているかどうか
    public bool IsPopupLevelPanel()
    {
        // Unity's overloaded null check also treats a destroyed panel as null, so a level-up panel
        // destroyed by other means reads as closed.
        if(levelPanel != null)
        {
            return true;
        }

        return false;
    }

    public bool IsPopupResultPanel()
    {
        if(resultPanel != null)
        {
            return true;
        }

        return false;
    }

    public GameObject GetLevelPanel()
    {
        return levelPanel;
    }

    /// <summary>
    /// The references are cleared before Destroy, so IsPopupLevelPanel and IsPopupResultPanel
    /// return false at once, even though Destroy itself completes at the end of the frame.
    /// </summary>
    public void NotifyAndDestroy(GameObject ob)
    {
        if(ob == levelPanel)
        {
            levelPanel = null;
        }

        if(ob == resultPanel)
        {
            resultPanel = null;
        }

        panelList.Remove(ob);

        Destroy(ob);
        Debug.Log("destroy ok");
        Debug.Log(panelList.Count);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void CloseWaitPanel()
    {
        if(waitPanel != null)
        {
            NotifyAndDestroy(waitPanel);
        }

        // waitPanel is cleared even when it was already null.
        waitPanel = null;
    }

    public void AllPanelClose()
    {
        // The wait, level-up and result references are not reset here. Once the objects are
        // destroyed, they compare equal to null through Unity's check.
        foreach(GameObject ob in panelList)
        {
            Destroy(ob);
        }

        panelList.Clear();
    }

    // どれかのパネルが動いているかの判定
    public bool IsPopupPanel()
    {
        foreach(var panel in staticPanelList)
        {
            if(panel.activeSelf)
            {
                return true;
            }
        }

        if(panelList.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same as IsPopupPanel, except that one created panel is allowed; two or more count as open.
    /// </summary>
    public bool IsPopupPanelForResultPanel()
    {
        foreach(var panel in staticPanelList)
        {
            if(panel.activeSelf)
            {
                return true;
            }
        }

        if(panelList.Count > 1)
        {
            return true;
        }

        return false;
    }

    public bool IsPopupPanelForOrenoPanel()
    {
        foreach(var panel in staticPanelList)
        {
            if(panel.activeSelf)
            {
                return true;
            }
        }

        // The threshold depends on dry start: during one, more than 2 created panels count as
        // open; otherwise more than 3. For example, with 3 panels open it returns true only when
        // IsDryStart is true.
        if(GameManager.Instance.IsDryStart())
        {
            if(panelList.Count > 2)
            {
                return true;
            }
        }
        else
        {
        if(panelList.Count > 3)
        {
            return true;
        }
        }

        Debug.Log("oreno return false");
        return false;
    }
}
