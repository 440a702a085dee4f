/*
 * Builds a horizontal row of indicator balls from a prefab and marks one of them as current by
 * swapping its sprite name. SetIndigate destroys and rebuilds the whole row, while ChangeIndex
 * only moves the mark. Awake builds a default row before any caller sets the real count.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndigateBall : MonoBehaviour {

    public GameObject ballPrefab;
    private const float indigateWidth = 15.0f;
    private List<GameObject> indigateBallList;
    private int currentIndex;

	// Use this for initialization
	void Awake () {
        indigateBallList = new List<GameObject>();
        // This default row of five balls with the third one marked stays in place until a caller
        // rebuilds it.
        SetIndigate(5, 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SetIndigate(int maxItemCount,int _currentIndex)
    {        
        foreach (GameObject ball in indigateBallList)
        {
            Destroy(ball);
        }
        indigateBallList.Clear();

        float maxWidth = indigateWidth * maxItemCount;
        float borderWidth = maxWidth * 0.5f;
        for (int i = 0; i < maxItemCount; i++)
        {
            // With 5 balls, maxWidth is 75 and borderWidth is 37.5, so the x positions are -37.5,
            // -22.5, -7.5, 7.5 and 22.5.
            Vector3 vec = new Vector3(indigateWidth * i - borderWidth, 0.0f, 0.0f);
            GameObject instance = Instantiate(ballPrefab, vec, Quaternion.identity) as GameObject;
            instance.transform.parent = transform;
            instance.GetComponent<UISprite>().MakePixelPerfect();
            instance.transform.localScale = instance.transform.localScale * 0.5f;
            // The local position is set again after parenting because Instantiate placed the ball
            // at vec in world space.
            instance.transform.localPosition = vec;
            indigateBallList.Add(instance);
        }

        currentIndex = _currentIndex;
        // _currentIndex must be below maxItemCount, because the list is indexed directly here.
        indigateBallList[currentIndex].GetComponent<UISprite>().spriteName = "03.collection_indca01 copy";
    }

    public void ChangeIndex(int _currentIndex)
    {
        // Only the upper bound is checked before the previous ball is unmarked and the new one is
        // marked.
        if (indigateBallList.Count <= _currentIndex)
        {
            Debug.LogError("change index invalid");
            return;
        }
        indigateBallList[currentIndex].GetComponent<UISprite>().spriteName = "03.collection_indca02 copy";
        currentIndex = _currentIndex;
        indigateBallList[currentIndex].GetComponent<UISprite>().spriteName = "03.collection_indca01 copy";
    }
}
