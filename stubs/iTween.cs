// Stands in for iTween: MoveTo and ScaleTo over time, each run by an iTween component on the object it moves.
using UnityEngine;

public class iTween : MonoBehaviour
{
    bool scale;
    Vector3 from;
    Vector3 to;
    float time;
    float timer;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, false, position, time); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Add(target, true, scale, time); }

    static void Add(GameObject target, bool scale, Vector3 to, float time)
    {
        // A new tween of the same kind replaces the one running.
        foreach (Component c in target.components.ToArray())
        {
            iTween old = c as iTween;
            if (old != null && old.scale == scale) { old.time = -1; Destroy(old); }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.from = scale ? target.transform.localScale : target.transform.position;
        tween.to = to;
        tween.time = time;
    }

    void Update()
    {
        if (time < 0) { return; }
        timer += Time.deltaTime;
        float f = Mathf.Clamp(timer / time, 0, 1);
        if (scale) { transform.localScale = Vector3.Lerp(from, to, f); }
        else { transform.position = Vector3.Lerp(from, to, f); }
        if (f >= 1)
        {
            time = -1;
            Destroy(this);
        }
    }
}
