using UnityEngine;

/// <summary>
/// The tongue's root on the role. Each activation is one lick: the tip runs out along the way the
/// role faced when it licked, to tongueLength, and comes back; back at the mouth the object
/// switches itself off and the cooldown starts.
/// </summary>
public class TongueParent : MonoBehaviour
{
    [HideInInspector]
    public bool catchObstacle;
    [HideInInspector]
    public Transform catchTarget;
    [HideInInspector]
    public bool isBack;
    RoleFunction rf;
    Transform tongue;
    float length;
    float speed=2000;
    int tongueLength=450;
    Vector3 direction;
    Vector3 obstaclePoint;
    bool oneRun;

    void Awake()
    {
        rf=transform.parent.GetComponent<RoleFunction>();
        tongue=transform.Find("tongue");
    }

    void OnEnable()
    {
        // The object is active when the role is built, and RoleFunction.Start switches it off, so
        // the first activation is not a lick.
        if(!oneRun)
        {
            oneRun=true;
            return;
        }
        Init();
        // The role may turn while the tongue is out (the AI turns to its next target at once), so
        // the tongue keeps the way it was sent.
        direction=rf.transform.up;
        MusicManager._instance.SoundManager(rf._audio,0);
    }

    public void Init()
    {
        isBack=false;
        catchObstacle=false;
        catchTarget=null;
        length=0;
        tongue.localPosition=Vector3.zero;
    }

    /// <summary>
    /// Holds the tip on an obstacle; the role is then pulled along the tongue to it.
    /// </summary>
    public void CatchObstacle()
    {
        catchObstacle=true;
        obstaclePoint=rf.transform.localPosition+direction*length;
        rf.col.enabled=false;
        rf.isWalk=false;
    }

    void Update()
    {
        transform.up=direction;
        if(catchObstacle&&!isBack)
        {
            rf.transform.localPosition=Vector2.MoveTowards(rf.transform.localPosition,obstaclePoint,speed*Time.deltaTime);
            length=Vector2.Distance(rf.transform.localPosition,obstaclePoint);
            if(length<=rf.widget.localSize.x*0.5f*rf.bodyScale)
            {
                Back();
                return;
            }
        }
        else if(!isBack)
        {
            length+=speed*Time.deltaTime;
            if(length>=tongueLength)
            {
                length=tongueLength;
                isBack=true;
            }
        }
        else
        {
            length-=speed*Time.deltaTime;
            if(length<=0)
            {
                Back();
                return;
            }
        }
        // Lengths are in the role's parent space, so the tip's offset inside the scaled role is
        // divided by the body scale.
        tongue.localPosition=new Vector2(0,length/rf.transform.localScale.y);
    }

    /// <summary>
    /// Ends the lick: the tongue is hidden and cools down, and a role pulled to an obstacle checks
    /// the side it landed on.
    /// </summary>
    public void Back()
    {
        catchTarget=null;
        // The tip goes back to the mouth first: a released role is nudged toward it.
        tongue.localPosition=Vector3.zero;
        gameObject.SetActive(false);
        rf.tongueCooling=true;
        if(catchObstacle)
        {
            catchObstacle=false;
            if(!rf.isCaught)
            {
                rf.col.enabled=true;
                rf.DetectionArea();
            }
        }
    }
}
