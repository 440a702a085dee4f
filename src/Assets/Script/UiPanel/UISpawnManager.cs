/*
 * Keeps a fixed pool of floating-text label objects, creates them inactive in Start, and shows a
 * text by handing the first inactive one to its FlowText component. Awake registers the manager
 * with GameManager so other code can reach it. The text-only overload is for debug output: it
 * stacks lines down the screen starting at 80% of the screen height and wraps back to the top once
 * the next line would fall below 20%.
 */
using UnityEngine;
using System.Collections.Generic;

// 画面上に表示する情報が増えすぎたので、一つの管理クラスでまとめるように
public class UISpawnManager : MonoBehaviour {

    public GameObject parentPanel;

    public GameObject flowTextLabel;
    private List<GameObject> uiList;

    public int cacheCount = 20;

    public bool bDebug;

    private float currentY;

    private void Awake()
    {
        GameManager.Instance.SetUISpawnManager(this);
        currentY = Screen.height * 0.8f;
    }

    private void Start()
    {
        uiList = new List<GameObject>();
        // The pool size is fixed at cacheCount. When every label is active, both spawn methods
        // show nothing and do not grow the pool.
        for(int i = 0; i < cacheCount; i++)
        {
            GameObject uiText = (GameObject)Instantiate(flowTextLabel);
            uiList.Add(uiText);
            uiText.SetActive(false);
        }

        if(bDebug == false)
        {
            return;
        }
        FlowTextSpawn(string.Format("current continueDay Count : {0}",StatisticsManager.Instance.GetContinuePlayDayCount()));
        FlowTextSpawn(string.Format("max continueDay Count : {0}",StatisticsManager.Instance.GetMaxCountinuePlayDayCount()));
    }

    private void Update ()
    {
    }

    public void FlowTextSpawn(Vector3 pos,string text,Color color)
    {

        foreach(GameObject ob in uiList)
        {
            if(ob.activeSelf == false)
            {
                FlowText flowText = ob.GetComponent<FlowText>();
                flowText.Text       = text;
                flowText.TextColor  = color;
                    flowText.SpawnAt(this.gameObject,pos,parentPanel.transform,false);
                    return;
            }
        }
    }

    public void FlowTextSpawn(string text)
    {

        // 通常のDebugの時は出ないようにここで止める
        if(bDebug == false)
        {
            return;
        }

        foreach(GameObject ob in uiList)
        {
            if(ob.activeSelf == false)
            {
                FlowText flowText = ob.GetComponent<FlowText>();
                flowText.Text       = text;
                flowText.TextColor  = Color.white;
                    flowText.SpawnAt(this.gameObject,GameManager.Instance.GetMainCamera().ScreenToWorldPoint(new Vector3(Screen.width * 0.5f,currentY,0)),parentPanel.transform,false);
                    // Each line moves down by 2.5% of the screen height. On a 1000-pixel-tall
                    // screen, lines go at 800, 775 … 200; after the line at 200, currentY drops to
                    // 175, which is below 200, so it resets to 800.
                    currentY -= Screen.height * 0.025f;

                    if(currentY < Screen.height * 0.2f)
                    {
                        currentY = Screen.height * 0.8f;
                    }

                break;
            }
        }
    }
}
