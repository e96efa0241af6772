/*
 * Drives one creature in a match. Awake finds the scene objects it needs and spawns its name
 * label, attack, trigger view and explosion children. Start picks player or AI styling and calls
 * Init, which Rebirth reuses to reset state. Each frame Update keeps the name label beside the
 * body, ticks the tongue and weapon cooldowns, and either pins a caught creature to the tongue
 * holding it or runs a knockback. Damage and Eat change curWeight, rescale the body through
 * setBodyScale and push team totals and the rank into ScoreFace. A hit that drops weight below the
 * base of 10 schedules Death, and Death schedules Rebirth three seconds later.
 */
using UnityEngine;

public class RoleFunction : MonoBehaviour
{
    [HideInInspector]
    public Team team;
    UISprite eyeSprite;
    [HideInInspector]
    public bool isCaught;
    [HideInInspector]
    public bool isDeath;
    [HideInInspector]
    public TongueParent tongueParent;
    [HideInInspector]
    public Transform _tongueParent;
    [HideInInspector]
    public CircleCollider2D col;
    [HideInInspector]
    public UIWidget widget;
    [HideInInspector]
    public bool tongueCooling;
    [HideInInspector]
    public float tongueCoolingTimer;
    [HideInInspector]
    public float tongueCoolingTime=0.3f;
    [HideInInspector]
    public bool weaponCooling;
    [HideInInspector]
    public float weapCoolingTimer;
    [HideInInspector]
    public float weapCoolingTime=0.3f;
    [HideInInspector]
    public GameObject attack;
    
    [HideInInspector]
    public bool anotherArea;
    GameObject boomEffect;
    GameManager gameManager;
    [HideInInspector]
    public int attackValue;
    /// <summary>
    /// Distance per second that Move travels along the body's up axis, which is the facing set in
    /// Init.
    /// </summary>
    float speed=0.65f;
    /// <summary>
    /// Knockback length: BeatBack puts its target this far along the hit direction before clamping
    /// it.
    /// </summary>
    int backDis=100;
    /// <summary>
    /// Base weight. Every spawn starts at it, setBodyScale never lets curWeight sit below it, and
    /// Damage treats dropping under it as a kill.
    /// </summary>
    int weight=10;
    [HideInInspector]
    public int curWeight;
    [HideInInspector]
    public float bodyScale;
    [HideInInspector]
    public string codeName;
    /// <summary>
    /// Seconds that a creature stays frozen (stopMove) after being released from a tongue.
    /// </summary>
    float stopMoveTime=0.5f;
    [HideInInspector]
    public int kills;
    [HideInInspector]
    public int deathCount;
    ScoreFace scoreFace;
    DiamondManager diamondManager;
    AI ai;
    [HideInInspector]
    public bool isPlayer;
    string roleName;
    Transform _nameLabel;
    [HideInInspector]
    public UILabel nameLabel;
    /// <summary>
    /// The name label is moved under this role's parent in Start, so this offset is captured once
    /// and re-added to the body position every frame.
    /// </summary>
    Vector3 nameLabelOffset;
    [HideInInspector]
    public TriggerView triggerView;
    [HideInInspector]
    public AudioSource _audio;
    AudioSource boomAudio;
    [HideInInspector]
    public bool isWalk;
    Transform catchMeTongue;
    [HideInInspector]
    public bool stopMove;
    [HideInInspector]
    public bool isBeatBack;
    /// <summary>
    /// Knockback runs for backTime seconds, moving backSpeed units per frame toward beatBackPoint;
    /// backTimer measures the elapsed time.
    /// </summary>
    float backTime=0.3f;
    int backSpeed=15;
    Vector3 beatBackPoint;
    float backTimer;

    private void Awake()
    {
        _audio=GetComponent<AudioSource>();
        // Depends on the hierarchy: the parent carries GameManager, Camera/scoreFace and
        // DiamondManager, and the role needs eyeSprite and tongueParent children.
        gameManager=transform.parent.GetComponent<GameManager>();
        eyeSprite=transform.Find("eyeSprite").GetComponent<UISprite>();
        scoreFace=transform.parent.Find("Camera/scoreFace").GetComponent<ScoreFace>();
        _tongueParent = transform.Find("tongueParent");
        tongueParent = _tongueParent.GetComponent<TongueParent>();
        col = GetComponent<CircleCollider2D>();
        widget = GetComponent<UIWidget>();
        diamondManager=transform.parent.Find("DiamondManager").GetComponent<DiamondManager>();
        // These prefabs are loaded from Resources and instantiated as children, so every creature
        // owns its own label, attack, trigger view and explosion.
        _nameLabel=((GameObject)Instantiate(Resources.Load("Prefab/nameLabel", typeof(GameObject)),transform)).transform;
        nameLabel = _nameLabel.GetComponent<UILabel>();
        attack= (GameObject)Instantiate(Resources.Load("Prefab/attack", typeof(GameObject)),transform);
        triggerView=((GameObject)Instantiate(Resources.Load("Prefab/triggerView", typeof(GameObject)),transform)).GetComponent<TriggerView>();
        boomEffect= (GameObject)Instantiate(Resources.Load("Prefab/boomEffect", typeof(GameObject)),transform);
        boomAudio=boomEffect.GetComponent<AudioSource>();

    }

    void Start()
    {
        UISprite outerGlow=((GameObject)Instantiate(Resources.Load("Prefab/outerGlow", typeof(GameObject)), transform)).GetComponent<UISprite>();
        // Only the object named "player" is treated as the player. Every other creature is an AI
        // with a name from GameManager, coloured green for team A and red for team B.
        if(transform.name!="player")
        {
            ai=GetComponent<AI>();
            roleName=gameManager.GetName();
            if(team==Team.A)
            {
                nameLabel.color=new Color(0,0.65f,0.13f,1);
                outerGlow.spriteName=codeName+"_outerGlow_teamA";
            }
            else
            {
                nameLabel.color=new Color(0.9f,0.13f,0.13f,1);
                outerGlow.spriteName=codeName+"_outerGlow_teamB";

            }
        }
        else
        {
            isPlayer=true;
            roleName=PlayerPrefs.GetString("name");
            nameLabel.color=Color.black;
            outerGlow.spriteName=codeName+"_outerGlow";
            _audio.volume=1;
        }
        outerGlow.MakePixelPerfect();
        _nameLabel.GetComponent<UILabel>().text=roleName;
        // Reparenting stops the label from turning and scaling with the body. The offset on the
        // next line is taken after the move, so both positions are in the same parent space.
        _nameLabel.parent=transform.parent;
        nameLabelOffset=_nameLabel.localPosition-transform.localPosition;
        // The tongue stays hidden until it is used; Caught and Death check whether it is active.
        _tongueParent.gameObject.SetActive(false);
        Init();
    }

    /// <summary>
    /// Resets the creature to its spawn state. It is called from Start and again by Rebirth, so
    /// every flag that Death or a catch leaves set must be cleared here.
    /// </summary>
    void Init()
    {
        isBeatBack=false;
        isDeath=false;
        isCaught=false;
        anotherArea=false;
        boomEffect.SetActive(false);
        // Death moves boomEffect up to the role's parent and shrinks it, so it is put back under
        // the role at scale 1 here.
        boomEffect.transform.parent=transform;
        boomEffect.transform.localScale=new Vector3(1,1,1);
        RoleState(State.Idle);

        bodyScale=0.425f;
        curWeight=weight;

        if(team==Team.A)
        {
            // Team A faces right and team B faces left. The team total is refreshed because
            // curWeight has just been reset to the base.
            transform.up=Vector2.right;
            scoreFace.UpdateTeamAWeight();
        }
        else
        {
            transform.up=Vector2.left;
            scoreFace.UpdateTeamBWeight();
        }
        transform.localScale=new Vector2(bodyScale,bodyScale);
        col.enabled=true;

        if(isPlayer)
        {
            // The paw button is found as a sibling of scoreFace and shown again for a respawned
            // player.
            scoreFace.transform.parent.Find("pawBtn").gameObject.SetActive(true);
            scoreFace.UpdateWeight(curWeight);
        }

    }

    void Update()
    {
        _nameLabel.localPosition=transform.localPosition+nameLabelOffset;
        if(tongueCooling)
        {
            tongueCoolingTimer+=Time.deltaTime;
            if(tongueCoolingTimer>=tongueCoolingTime)
            {
                tongueCooling=false;
                tongueCoolingTimer=0;
            }
        }
        if(weaponCooling)
        {
            weapCoolingTimer+=Time.deltaTime;
            if(weapCoolingTimer>=weapCoolingTime)
            {
                weaponCooling=false;
                weapCoolingTimer=0;
            }
        }
        // A caught creature follows the tongue while the tongue's parent object is active. Once
        // that object is switched off, the trigger view closes and the catch ends here.
        if(isCaught)
        {
            if(catchMeTongue.parent.gameObject.activeSelf)
            {
                transform.position=catchMeTongue.position;
            }
            else
            {
                triggerView.CloseTriggerView();
                CaughtEnd();
            }
        }
        else if(isBeatBack)
        {
            UpdateBeatBack();
        }

    }

    /// <summary>
    /// Called from outside for each frame the creature should walk. It does nothing while the
    /// creature is caught, knocked back or in the post-catch freeze, and it sets isWalk, which
    /// Role_4_Anim reads to animate the feet.
    /// </summary>
    public void Move()
    {
        if(isCaught||isBeatBack||stopMove)
        {
            return;
        }
        isWalk=true;
        transform.Translate(Vector2.up*Time.deltaTime*speed);
    }

    public void Caught(Transform tongue)
    {
        isWalk=false;
        // The collider is turned off while the creature is held. The catcher's RoleFunction, taken
        // from the tongue, goes to triggerView, and this creature's own extended tongue is told to
        // retract.
        col.enabled=false;
        catchMeTongue=tongue;
        isCaught=true;
        triggerView.Caught(tongue.GetComponent<Tongue>().rf.transform);
        if(_tongueParent.gameObject.activeSelf)
        {
            tongueParent.isBack=true;
        }

    }
    public void CaughtEnd()
    {
        // Near the centre line (local x between -50 and 50), the body is pushed toward the tongue
        // by half its scaled width; for example, width 200 at scale 0.425 moves it 42.5 units.
        if(transform.localPosition.x<50&&transform.localPosition.x>-50)
        {
            transform.localPosition+=(catchMeTongue.position-transform.position).normalized*widget.localSize.x*0.5f*bodyScale;
        }
        isCaught=false;
        col.enabled=true;
        // A short freeze follows release, and DetectionArea then decides which half of the field
        // the creature landed in.
        stopMove=true;
        DetectionArea();
        Invoke("StopMoveEnd",stopMoveTime);

    }

    void StopMoveEnd()
    {
        stopMove=false;
    }

    /// <summary>
    /// Team A's home half is x ≤ 0 and team B's is x ≥ 0. On the far side, anotherArea is set and
    /// an AI is sent home toward its team's obstacle; a team A player also loses the paw button.
    /// Back home, a GoHome AI is reset and an attacking AI's keepTimer restarts.
    /// </summary>
    public void DetectionArea()
    {
        if(team==Team.A)
        {
            if(transform.localPosition.x>0)
            {
                anotherArea=true;
                if(!isPlayer)
                {
                    ai.GoHome(gameManager.obstacleA);
                }
                else
                {
                    GetComponent<PlayerController>().pawBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                anotherArea=false;
                if(ai!=null)
                {
                    if(ai.state==AI.State.GoHome)
                    {
                        ai.Init();
                    }
                    else if(ai.state==AI.State.Attack)
                    {
                        ai.keepTimer=0;
                    }

                }
                if(isPlayer)
                {
                    GetComponent<PlayerController>().pawBtn.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if(transform.localPosition.x<0)
            {
                anotherArea=true;
                if(!isPlayer)
                {
                    ai.GoHome(gameManager.obstacleB);
                }
            }
            else
            {
                anotherArea=false;
                if(ai!=null)
                {
                    if(ai.state==AI.State.GoHome)
                    {
                        ai.Init();
                    }
                    else if(ai.state==AI.State.Attack)
                    {
                        ai.keepTimer=0;
                    }

                }

            }
        }
    }

    /// <summary>
    /// Scale grows slowly with weight: 0.425 + 1 − (10/curWeight)^0.13. At curWeight 10 this gives
    /// 0.425; at 100 it gives about 1 − 0.741 + 0.425 = 0.684. It reaches the cap of 1 near a
    /// weight of 7,220.
    /// </summary>
    float setBodyScale()
    {
        if(curWeight<weight)
        {
            curWeight=weight;
        }
        bodyScale=(1-Mathf.Pow(weight,0.13f)/Mathf.Pow(curWeight,0.13f))+0.425f;
        if(bodyScale>1)
        {
            bodyScale=1;
        }
        return bodyScale;
    }

    public void Damage(RoleFunction rf)
    {
        // A creature already below base weight, for example one waiting for its delayed Death,
        // ignores further hits.
        if(curWeight<weight)
        {
            return;
        }
        MusicManager._instance.SoundManager(_audio,2);
        RoleState(State.Damage);
        // The loss is 10% of the attacker's weight plus 30% of the victim's, rounded up. An
        // attacker at 50 hitting a victim at 30 takes ceil(5 + 9) = 14, which leaves 16, so the
        // victim survives. That many diamonds are spawned toward the attacker.
        int diamondTotal=Mathf.CeilToInt(rf.curWeight*0.1f+curWeight*0.3f);
        curWeight-=diamondTotal;

        diamondManager.InsDiamond(diamondTotal,transform.localPosition,widget.depth+1,rf.transform,transform);

        // Lethal hit: the weight is clamped at 0, the attacker gains 50 and a kill, and Death runs
        // 0.2 s later so the hit reaction can show first.
        if(curWeight<weight)
        {
            if(curWeight<0)
            {
                curWeight=0;
            }
            rf.curWeight+=50;
            rf.kills+=1;
            if(rf.team==Team.A)
            {
                scoreFace.UpdateTeamAWeight();
            }
            else
            {
                scoreFace.UpdateTeamBWeight();
            }
            Invoke("Death",0.2f);
            if(rf.isPlayer)
            {
                scoreFace.UpdateKill(rf.kills);
                scoreFace.UpdateWeight(rf.curWeight);
            }
            if(isPlayer)
            {
                scoreFace.UpdateWeight(0);
            }
        }
        else
        {
            bodyScale=setBodyScale();
            iTween.ScaleTo(gameObject,new Vector2(bodyScale,bodyScale),0.2f);
            if(isPlayer)
            {
                scoreFace.UpdateWeight(curWeight);
            }
        }
        // The victim's team total is always refreshed, and the ranking is re-sorted after any hit.
        if(team==Team.A)
        {
            scoreFace.UpdateTeamAWeight();
        }
        else
        {
            scoreFace.UpdateTeamBWeight();
        }
        scoreFace.UpdateWeightRank();
    }

    /// <summary>
    /// A new knockback is ignored while one is running. The target is clamped on x: for team A it
    /// is never below 40 + scaled width, and for team B never above −(40 + scaled width). For
    /// example, width 200 at scale 0.425 gives a limit of 125 or −125.
    /// </summary>
    public void BeatBack(Transform other,Vector3 dir)
    {
        if(isBeatBack)
        {
            return;
        }
        MusicManager._instance.SoundManager(_audio,1);
        isBeatBack=true;
        beatBackPoint=transform.localPosition+dir*backDis;
        if(team==Team.A)
        {
            if(beatBackPoint.x<40+widget.localSize.x*bodyScale)
            {
                beatBackPoint=new Vector3(40+widget.localSize.x*bodyScale,beatBackPoint.y);
            }
        }
        else
        {
            if(beatBackPoint.x>-40-widget.localSize.x*bodyScale)
            {
                beatBackPoint=new Vector3(-40-widget.localSize.x*bodyScale,beatBackPoint.y);
            }
        }
    }

    void UpdateBeatBack()
    {
        // The step is backSpeed per frame rather than per second, and the knockback ends after
        // backTime seconds whether or not the target was reached.
        transform.localPosition=Vector2.MoveTowards(transform.localPosition,beatBackPoint,backSpeed);
        backTimer+=Time.deltaTime;
        if(backTimer>=backTime)
        {
            backTimer=0;
            isBeatBack=false;
            RoleState(State.Idle);
        }

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Hitting an obstacle during knockback fills backTimer, so the next UpdateBeatBack ends
        // the knockback.
        if(isBeatBack&&other.transform.CompareTag("Obstacle"))
        {
            backTimer=backTime;
        }
    }

    /// <summary>
    /// Releases whatever this creature's tongue is holding and resets the tongue. It then hides the
    /// body and name label, and leaves the explosion playing under the parent so it stays visible
    /// while the role is inactive.
    /// </summary>
    void Death()
    {
        if(tongueParent.catchTarget!=null)
        {
            tongueParent.catchTarget.GetComponent<RoleFunction>().CaughtEnd();
        }
        if(_tongueParent.gameObject.activeSelf)
        {
            tongueParent.Init();
            _tongueParent.gameObject.SetActive(false);
        }
        isWalk=false;
        isDeath=true;
        deathCount+=1;
        gameObject.SetActive(false);
        nameLabel.gameObject.SetActive(false);
        boomEffect.transform.parent=transform.parent;
        boomEffect.transform.localScale=new Vector3(0.9f,0.9f,1);
        boomEffect.SetActive(true);
        MusicManager._instance.SoundManager(boomAudio,3);
        // Only an active player controller gets the respawn countdown; Rebirth follows after 3
        // seconds in every case.
        if(isPlayer&&GetComponent<PlayerController>().enabled)
        {
            GetComponent<PlayerController>().RebirthTime();
        }
        Invoke("Rebirth",3);
    }

    void Rebirth()
    {
        Init();
        if(team==Team.A)
        {
            // Respawn at the team's back edge (x −450 for team A, 450 for team B). The integer
            // Random.Range excludes its maximum, so y falls in −510..509.
            transform.localPosition=new Vector2(-450,Random.Range(-510,510));
        }
        else
        {
            transform.localPosition=new Vector2(450,Random.Range(-510,510));
        }
        if(ai!=null)
        {
            ai.state=AI.State.Idle;
        }
        gameObject.SetActive(true);
        _nameLabel.localPosition=transform.localPosition+nameLabelOffset;
        nameLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Adds eaten weight, then animates the body to the new scale over 0.2 s and refreshes the
    /// player label, team total and ranking.
    /// </summary>
    public void Eat(int weight)
    {
        curWeight+=weight;
        bodyScale=setBodyScale();
        iTween.ScaleTo(gameObject,new Vector2(bodyScale,bodyScale),0.2f);
        if(isPlayer)
        {
            scoreFace.UpdateWeight(curWeight);
        }
        if(team==Team.A)
        {
            scoreFace.UpdateTeamAWeight();
        }
        else
        {
            scoreFace.UpdateTeamBWeight();
        }
        scoreFace.UpdateWeightRank();

    }

    /// <summary>
    /// The eye sprite name is built from codeName plus a state suffix, so every creature's atlas
    /// needs both eye sprites.
    /// </summary>
    void RoleState(State state)
    {
        switch (state)
        {
            case State.Idle:
                eyeSprite.spriteName=codeName+"_eye_0";
                break;
            case State.Damage:
                eyeSprite.spriteName=codeName+"_eye_1";
                break;
        }
    }

    public enum Team
    {
        A,B
    }

    public enum State
    {
        Idle,Damage
    }
}
