/*
 * Sizes a UI Text box to its string when the component starts, with the pivot pinned to the left
 * edge so the width grows rightward and the current height is kept.
 */
using UnityEngine;
using UnityEngine.UI;

//文本长度自动变化缩放件
//默认pinvot.x为pivot.x=0时
public class AutoChangeTextSize : MonoBehaviour
{
    Text m_text;

    // Use this for initialization
    void Start()
    {
        m_text = transform.GetComponent<Text>();

        if (m_text == null)
        {
            return;
        }
        //默认 将 pivot 固定为 pivot.x=0
        m_text.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
        int fontSize = m_text.fontSize;
        string text = m_text.text;
        float sum = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] > 'a' && text[i] < 'z')
            {
                sum += 0.5f;
                continue;
            }
            sum += 1;
        }

        // E.g. fontSize 20 and "hi!": h and i add 0.5 each and ! adds 1, so the width is 20 × 2 =
        // 40.
        float width = fontSize * sum;
        float height = m_text.GetComponent<RectTransform>().rect.height;
        m_text.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }
}
