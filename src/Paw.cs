/*
 * Plays one melee swing each time the object is re-enabled: a sound, a rotation tween whose
 * direction alternates between calls, and a timed HidePaw. HidePaw flags the owner's weapon as
 * cooling, hides the paw and resets the effect for the next swing.
 */
using UnityEngine;

public class Paw : MonoBehaviour
{
    RoleFunction rf;
    Vector3 pos;
    Vector3 from;
    Vector3 to;
    TweenRotation tweenR;
    bool left = true;
    BoxCollider2D box;
    bool oneRun;
    Transform weapEffect;
    UISpriteAnimation weapEffectAnim;
    private void Awake()
    {
        tweenR = GetComponent<TweenRotation>();
        from = tweenR.from;
        to = tweenR.to;
        weapEffect = transform.Find("weapEffect");
        weapEffectAnim = weapEffect.Find("weapEffect").GetComponent<UISpriteAnimation>();
        weapEffectAnim.enabled = true;
        weapEffectAnim.Pause();
    }
    // Use this for initialization
    void Start()
    {
        rf = transform.parent.GetComponent<RoleFunction>();
        gameObject.SetActive(false);
        box = GetComponent<BoxCollider2D>();
        oneRun = true;
    }

    private void OnEnable()
    {
        // OnEnable also runs on the first activation, before Start has set oneRun and found rf, so
        // that call returns without swinging.
        if (!oneRun) { return; }
        MusicManager._instance.SoundManager(rf._audio, 1);
        // Moving the effect under the parent stops it from rotating with the paw during the swing.
        weapEffect.parent = transform.parent;
        if (left)
        {
            tweenR.from = from;
            tweenR.to = to;
            tweenR.PlayForward();
            left = false;
            Invoke("HidePaw", tweenR.duration);
            weapEffectAnim.ResetToBeginning();
            weapEffectAnim.Play();
        }
        else
        {
            // Mirrored swing: if the cached from.z is 45, the tween runs between (0,180,-45) and
            // (0,180,45) and is played in reverse.
            tweenR.from = new Vector3(0, 180, -from.z);
            tweenR.to = new Vector3(0, 180, from.z);
            tweenR.PlayReverse();
            left = true;
            Invoke("HidePaw", tweenR.duration);
            weapEffectAnim.ResetToBeginning();
            weapEffectAnim.Play();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("TeamA") || other.CompareTag("TeamB"))
        {
            RoleFunction func = other.GetComponent<RoleFunction>();
            if (func.team == rf.team || !func.anotherArea) { return; }

            func.BeatBack(rf.transform, rf.transform.up);
            func.Damage(rf);
            // Turning off the box limits each swing to one hit; HidePaw turns it back on.
            box.enabled = false;
        }
    }

    void HidePaw()
    {
        rf.weaponCooling = true;
        gameObject.SetActive(false);
        box.enabled = true;
        weapEffect.parent = transform;
        // Negating x mirrors the effect to match the next swing, which goes the other way.
        weapEffect.localScale = new Vector3(-weapEffect.localScale.x, weapEffect.localScale.y, 1);
    }
}
