/*
 * Colors the first num star images white and the rest black; for example, five stars and num 2
 * give two white stars and three black ones.
 */
using UnityEngine;
using UnityEngine.UI;
public class CStarView : MonoBehaviour
{
    public Image[] star;

    public void SetStarView(int num)
    {
        for(int i = 0; i < star.Length && i < num; i++)
        {
            star[i].color = Color.white;
        }
        for(int i = num; i < star.Length; i++)
        {
            star[i].color = Color.black;
        }
    }
}
