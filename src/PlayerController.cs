/*
 * Connects the joystick and the tongue and paw buttons under the sibling Camera node to the owning
 * RoleFunction, and shows the respawn countdown panel with a rotating tip. FixedUpdate steers and
 * moves while the thumb is off center. The buttons enable the tongue or attack objects only when
 * the role is free to act.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    RoleFunction rf;
    Transform _camera;
    Transform joystick;
    Transform thumb;
    UIEventListener tongueBtn;
    public UIEventListener pawBtn;
    GameObject guide;
    GameObject mark;
    GameObject rebirthTime;
    UISpriteAnimation rebirthTimeAnim;
    UILabel describeLabel;
    string[] desWord = { "吐舌头的时候可以移动", "舔障碍物可以把自己拉过去", "在敌方区域无法攻击", "多草莓和糖果能变强", "走位时合理利用障碍物" };
    int describe;
    void Awake()
    {
        rf = GetComponent<RoleFunction>();
        _camera = transform.parent.Find("Camera");
        joystick = _camera.Find("Joystick");
        thumb = joystick.Find("thumb");
        tongueBtn = _camera.Find("tongueBtn").GetComponent<UIEventListener>();
        tongueBtn.onClick += OnLickClick;
        pawBtn = _camera.Find("pawBtn").GetComponent<UIEventListener>();
        pawBtn.onPress += OnPawPress;
        guide = Instantiate(Resources.Load("Prefab/guideSprite", typeof(GameObject)), transform) as GameObject;
        Guide();
        mark = _camera.Find("mark").gameObject;
        rebirthTime = _camera.Find("rebirthTime").gameObject;
        rebirthTimeAnim = rebirthTime.GetComponent<UISpriteAnimation>();
        describeLabel = rebirthTime.transform.Find("describe/describeLabel").GetComponent<UILabel>();
    }
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            rf.isWalk = false;
        }
    }
    private void FixedUpdate()
    {
        // Movement pauses while the thumb is at the origin or the tongue holds an obstacle.
        // Otherwise the thumb offset becomes the facing direction, so a thumb at (30,0,0) turns
        // the role toward +x.
        if (thumb.localPosition == Vector3.zero || rf.tongueParent.catchObstacle) { return; }
        transform.up = thumb.localPosition;
        rf.Move();
    }
    void OnLickClick(GameObject go)
    {
        if (rf.tongueCooling || rf._tongueParent.gameObject.activeSelf || rf.isCaught || rf.isBeatBack) { return; }
        rf._tongueParent.gameObject.SetActive(true);

    }
    void OnPawPress(GameObject go, bool state)
    {
        // Only the press-down edge is handled, so releasing the button does nothing.
        if (state)
        {
            if (rf.weaponCooling || rf.isCaught || rf.tongueParent.catchObstacle || rf.isBeatBack) { return; }
            rf.attack.SetActive(true);
        }
    }
    public void Guide()
    {
        // PlayerPrefs returns 0 for a missing key, so the guide stays hidden until that key holds
        // a nonzero value.
        if (PlayerPrefs.GetInt("guide") == 0)
        {
            guide.SetActive(false);
        }
        else
        {
            guide.SetActive(true);
        }
    }
    public void RebirthTime()
    {
        rebirthTimeAnim.ResetToBeginning();
        mark.SetActive(true);
        rebirthTime.SetActive(true);
        rebirthTimeAnim.Play();
        // The post-increment shows the current tip and then advances. After index 4 is shown,
        // describe reaches 5 and wraps to 0, cycling through all five tips.
        describeLabel.text = desWord[describe++];
        if (describe > 4)
        {
            describe = 0;
        }
        // The mark and panel are hidden again three seconds later.
        Invoke("CloseRebirthTime", 3);
    }
    void CloseRebirthTime()
    {
        mark.SetActive(false);
        rebirthTime.SetActive(false);
    }
}
