using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The screen fade: moves i_fade.color from start_color to end_color (in) or back (out).
/// </summary>
public class UI_Fade : MonoBehaviour
{
    public FadeImage i_fade;

    [Serializable]
    public class FadeImage
    {
        public Color color;
        public Color start_color;
        public Color end_color;
    }

    /// <summary>
    /// Black, fading to clear.
    /// </summary>
    public void Init()
    {
        i_fade.start_color = Color.black;
        i_fade.end_color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        i_fade.color = i_fade.start_color;
    }

    public IEnumerator FadeIn(float time)
    {
        return IFade(i_fade.start_color, i_fade.end_color, time);
    }

    public IEnumerator FadeOut(float time)
    {
        return IFade(i_fade.end_color, i_fade.start_color, time);
    }

    IEnumerator IFade(Color from, Color to, float time)
    {
        for (float t = 0.0f; t < time; t += Time.deltaTime)
        {
            i_fade.color = Color.Lerp(from, to, t / time);
            yield return null;
        }
        i_fade.color = to;
    }
}
