// Stand-in for the NGUI plug-in: labels, inputs, sprites, the UI camera and the tweeners. A label's
// text and a tween played are printed as one line; a tween's value moves over its duration of game
// time, and onFinished is invoked when a play ends.
using UnityEngine;
using UnityEngine.Events;

public class UILabel : MonoBehaviour
{
    string shown = string.Empty;

    public string text
    {
        get => shown;
        set
        {
            if (shown != value)
            {
                shown = value;
                Engine.Print(name + " = \"" + value + "\"");
            }
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; }
}

public class UIBasicSprite : MonoBehaviour
{
}

public static class UICamera
{
    static Camera camera;

    public static Camera mainCamera => camera ??= new GameObject("UICamera").AddComponent<Camera>();
}

/// <summary>A tweener waits, disabled, until it is played; a play ends at either end of its range.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onFinished = new UnityEvent();
    float factor;
    bool forward = true;

    protected UITweener()
    {
        enabled = false;
    }

    public void PlayForward() => Play(true);

    public void PlayReverse() => Play(false);

    void Play(bool isforward)
    {
        forward = isforward;
        enabled = true;
        Engine.Print(name + " tween " + (isforward ? "forward" : "reverse"));
    }

    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        Sample(factor);
    }

    void Update()
    {
        factor += (forward ? Time.deltaTime : -Time.deltaTime) / duration;
        factor = factor < 0f ? 0f : factor > 1f ? 1f : factor;
        Sample(factor);
        if (forward ? factor >= 1f : factor <= 0f)
        {
            enabled = false;
            onFinished.Invoke();
        }
    }

    protected virtual void Sample(float at)
    {
    }
}

public class TweenAlpha : UITweener
{
}

public class TweenPosition : UITweener
{
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float at) => transform.localEulerAngles = Vector3.Lerp(from, to, at);
}
