using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class CPagingScrollViewController : MonoBehaviour
{
    private ScrollRect cachedScrollRect;
    public ScrollRect CachedScrollRect
    {
        get
        {
            if (cachedScrollRect == null)
                cachedScrollRect = GetComponent<ScrollRect>();
            return cachedScrollRect;
        }
    }

    protected int prevPageIndex = 0;
    private float pageWidth;

    //페이지 개수만큼 배치하고 0페이지를 보여준다
    public void Setting(int pageCount)
    {
        // Page width is this view's own width. Each child is placed one width further right than
        // the one before.
        pageWidth = GetComponent<RectTransform>().sizeDelta.x;
        RectTransform content = CachedScrollRect.content;
        content.sizeDelta = new Vector2(pageWidth * pageCount, content.sizeDelta.y);
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).localPosition = new Vector2(pageWidth * i, 0);
        }
        ChoiceMove(0);
    }

    public void ChoiceMove(int page)
    {
        // Content shifts left by whole pages; page 2 with width 800 sits at -1600.
        CachedScrollRect.content.localPosition = new Vector2(-pageWidth * page, 0);
        // Stored before the hooks run, so the overrides see the new page.
        prevPageIndex = page;
        PageSound();
        ButtonSetting();
    }

    protected virtual void ButtonSetting()
    {
    }

    protected virtual void PageSound()
    {
    }
}
