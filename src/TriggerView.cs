using UnityEngine;

/// <summary>
/// A trigger on a role that is live only while the role is held by a tongue. When it meets the
/// catcher's body the catcher's tongue is done, so the held role stops against the catcher.
/// </summary>
public class TriggerView : MonoBehaviour
{
    Transform catcher;
    RoleFunction rf;

    void Awake()
    {
        rf=transform.parent.GetComponent<RoleFunction>();
        gameObject.SetActive(false);
    }

    void Update()
    {
        // A catcher that dies lets its role go without closing this view.
        if(!rf.isCaught)
        {
            CloseTriggerView();
        }
    }

    public void Caught(Transform catcher)
    {
        this.catcher=catcher;
        gameObject.SetActive(true);
    }

    public void CloseTriggerView()
    {
        catcher=null;
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(catcher!=null&&other.transform==catcher)
        {
            TongueParent tongueParent=catcher.GetComponent<RoleFunction>().tongueParent;
            if(tongueParent.gameObject.activeSelf)
            {
                tongueParent.Back();
            }
        }
    }
}
