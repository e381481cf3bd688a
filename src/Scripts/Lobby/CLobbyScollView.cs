/*
 * Builds the lobby's paging scroll view of state buttons and keeps its arrow buttons and page
 * sound in step with the current page. DataSetting creates one button per state under the scroll
 * content, then passes the page count to the base controller's Setting. The up and down buttons
 * and ButtonSetting work on page indices bounded by minStateNum and maxStateNum, not on state
 * numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLobbyScollView : CPagingScrollViewController
{
    [SerializeField]
    private GameObject stateButtonGo;

    private bool firstPageSound = false;

    private int minStateNum;
    private int maxStateNum;

    [SerializeField]
    private GameObject minArrowButton;
    [SerializeField]
    private GameObject maxArrowButton;

    public List<CStateNum> DataSetting(Dictionary<int, StateData> stateData, Dictionary<int , Sprite> stateViewSprite , Dictionary<int , bool> mapData)
    {
        List<CStateNum> buttons = new List<CStateNum>();

        int mapIndex = 0;
        int mapCount = 0;
        // A button for state 0 is always made first; after that, only indices found in stateData
        // get one, in rising order with gaps skipped. The loop ends once stateData.Count more
        // buttons exist, so every stateData key must be 1 or more. For example, keys {1,2,4} give
        // buttons for states 0, 1, 2 and 4, with mapCount 4 and maxStateNum 3.
        while (mapCount <= stateData.Count)
        {
            if(mapIndex <= 0)
            {
                GameObject go = Instantiate(stateButtonGo);
                go.transform.SetParent(CachedScrollRect.content);
                go.transform.localScale = Vector3.one;

                CStateNum stateNum = go.GetComponent<CStateNum>();
                if (stateViewSprite.ContainsKey(0))
                {
                    // mapData is read with the indexer, so it needs an entry for every state that
                    // gets a button; a missing sprite is allowed and passes null.
                    stateNum.Setting(0, stateViewSprite[0], mapData[0]);
                }
                else
                {
                    stateNum.Setting(0, null, mapData[0]);
                }

                buttons.Add(stateNum);

                mapCount++;
                minStateNum = 0;
            }
            else if (stateData.ContainsKey(mapIndex))
            {
                GameObject go = Instantiate(stateButtonGo);
                go.transform.SetParent(CachedScrollRect.content);
                go.transform.localScale = Vector3.one;

                CStateNum stateNum = go.GetComponent<CStateNum>();
                if (stateViewSprite.ContainsKey(mapIndex))
                {
                    stateNum.Setting(mapIndex, stateViewSprite[mapIndex], mapData[mapIndex]);
                }
                else
                {
                    stateNum.Setting(mapIndex, null, mapData[mapIndex]);
                }

                buttons.Add(stateNum);

                mapCount++;
                maxStateNum = mapCount - 1;
            }

            mapIndex++;
        }
        // These run after every button exists, so the page count and arrow visibility use the
        // final count.
        Setting(mapCount);
        ButtonSetting();
        return buttons;
    }

    protected override void ButtonSetting()
    {
        if (prevPageIndex <= minStateNum)
        {
            minArrowButton.SetActive(false);
        }
        else
        {
            minArrowButton.SetActive(true);
        }

        if (prevPageIndex >= maxStateNum)
        {
            maxArrowButton.SetActive(false);
        }
        else
        {
            maxArrowButton.SetActive(true);
        }
    }

    protected override void PageSound()
    {
        // The first call only sets the flag, so the lobby page sound plays from the second call
        // on.
        if (!firstPageSound)
        {
            firstPageSound = true;
        }
        else
        {
            CLobbyManager.instance.PageSound();
        }
    }

    public void UpButton()
    {
        if (prevPageIndex < maxStateNum)
        {
            prevPageIndex++;
            ChoiceMove(prevPageIndex);
        }
    }

    public void DownButton()
    {
        if (prevPageIndex > minStateNum)
        {
            prevPageIndex--;
            ChoiceMove(prevPageIndex);
        }
    }


}
