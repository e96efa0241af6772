// Stands in for the NGUI widget kit: widgets, buttons, listeners, sliders, scroll views, tweens and sprite animations; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    /// <summary>
    /// NGUI's version resizes and snaps the widget to whole pixels; in this stub the size and
    /// position stay as they are.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// The scale stays fixed at this value, while NGUI's UIRoot keeps recomputing it from the real
    /// screen height.
    /// </summary>
    void Awake()
    {
        // The root scales pixels to world units for a screen 720 pixels high.
        transform.localScale = new Vector3(2f / 720, 2f / 720, 2f / 720);
    }
}

public class EventDelegate
{
    MonoBehaviour target;
    string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    internal void Execute() { Engine.Send(target, methodName); }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
}

public class UIPlaySound : MonoBehaviour
{
    internal int plays;

    /// <summary>
    /// No sound is played; the stub only counts calls made while enabled, where NGUI's UIPlaySound
    /// plays its audio clip.
    /// </summary>
    internal void Play()
    {
        if (enabled) { plays++; }
    }
}

public class UIButtonScale : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>There is no atlas of frames to step through, so playing changes nothing that shows.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;

    public void Play() { }
    public void Pause() { }
    public void ResetToBeginning() { }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style;
    public float duration = 1;
    public float delay;
    float factor;
    float direction = 1;
    float delayLeft;

    protected UITweener() { isEnabled = false; }

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }

    void Play(float way)
    {
        direction = way;
        delayLeft = delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0 : 1;
        delayLeft = delay;
        Sample(factor);
    }

    void Update()
    {
        if (delayLeft > 0)
        {
            delayLeft -= Time.deltaTime;
            return;
        }
        factor = Mathf.Clamp(factor + direction * Time.deltaTime / duration, 0, 1);
        Sample(factor);
        if (factor == (direction > 0 ? 1 : 0))
        {
            if (style == Style.PingPong) { direction = -direction; }
            else { enabled = false; }
        }
    }

    protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1);
    public Vector3 to = new Vector3(1, 1, 1);

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    protected override void Sample(float f) { GetComponent<UIWidget>().alpha = from + (to - from) * f; }
}
