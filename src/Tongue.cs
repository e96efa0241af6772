using UnityEngine;

/// <summary>
/// The tongue tip. On the way out it seizes the first opponent it meets, or holds the first
/// obstacle; anything else is passed over.
/// </summary>
public class Tongue : MonoBehaviour
{
    [HideInInspector]
    public RoleFunction rf;
    TongueParent tongueParent;

    void Awake()
    {
        tongueParent=transform.parent.GetComponent<TongueParent>();
        rf=transform.parent.parent.GetComponent<RoleFunction>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(tongueParent.isBack||tongueParent.catchObstacle||tongueParent.catchTarget!=null||rf.isCaught)
        {
            return;
        }
        if(other.CompareTag(rf.team==RoleFunction.Team.A?"TeamB":"TeamA"))
        {
            RoleFunction func=other.GetComponent<RoleFunction>();
            if(func.isCaught||func.isDeath)
            {
                return;
            }
            tongueParent.catchTarget=other.transform;
            tongueParent.isBack=true;
            func.Caught(transform);
        }
        else if(other.CompareTag("Obstacle"))
        {
            tongueParent.CatchObstacle();
        }
    }
}
