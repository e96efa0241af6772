/*
 * Animates a creature's trail and its two feet. The trail flips 180° about Y on a repeating timer
 * in every case. Feet step on their own timer when there is no RoleFunction. In a match, Update
 * counts walkRate while RoleFunction.isWalk is true, and it hides both foot sprites when isWalk is
 * false. Each step mirrors the feet and turns them 180°.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Role_4_Anim : MonoBehaviour
{
    Transform trail;
    Transform forwardFoot;
    Transform rearFoot;
    UISprite forwardFootSprite;
    UISprite rearFootSprite;
    Vector2 forwardFootPos;
    Vector2 rearFootPos;
    bool isGame;
    float timer;
    float walkRate=0.3f;
    RoleFunction rf;
    float angle=180;
    void Start()
    {
        trail=transform.Find("trail");
        forwardFoot=transform.Find("forwardFoot");
        rearFoot=transform.Find("rearFoot");
        forwardFootSprite=forwardFoot.GetComponent<UISprite>();
        rearFootSprite=rearFoot.GetComponent<UISprite>();
        forwardFootPos=forwardFoot.localPosition;
        rearFootPos=rearFoot.localPosition;
        // Random start delays and periods keep many creatures from swinging their trails in sync.
        InvokeRepeating("Shake",Random.Range(0f,1f),Random.Range(0.3f,0.4f));
        // A portrait, which has no RoleFunction, walks constantly on a timer. A creature in a match
        // steps only while RoleFunction reports walking.
        if(GetComponent<RoleFunction>()==null)
        {
            isGame=false;
            InvokeRepeating("Walk",Random.Range(0f,1f),Random.Range(0.3f,0.4f));
        }
        else
        {
            isGame=true;
            rf=GetComponent<RoleFunction>();

        }
    }

    void Update()
    {
        if(isGame)
        {
            if(rf.isWalk)
            {
                timer+=Time.deltaTime;
                // One step every 0.3 s of walking; the timer keeps its value when walking stops
                // and carries it into the next walk.
                if(timer>walkRate)
                {
                    Walk();
                    timer=0;
                }

            }
            else
            {
                // Hidden feet are shown again by the next Walk call.
                forwardFootSprite.enabled=false;
                rearFootSprite.enabled=false;

            }


        }

    }

    void Shake()
    {
        // Adding 180° each call swings the trail between two mirrored poses.
        trail.localEulerAngles=new Vector3(0,trail.localEulerAngles.y+angle,0);
    }

    void Walk()
    {
        if(!forwardFootSprite.enabled)
        {
            forwardFootSprite.enabled=true;
            rearFootSprite.enabled=true;
        }
        // Negating x and turning 180° about Y mirrors each foot across the body, while y is reset
        // to its starting value; alternating calls give a left-right step.
        forwardFoot.localPosition=new Vector2(-forwardFoot.localPosition.x,forwardFootPos.y);
        forwardFoot.localEulerAngles=new Vector3(0,forwardFoot.localEulerAngles.y+angle,0);
        rearFoot.localPosition=new Vector2(-rearFoot.localPosition.x,rearFootPos.y);
        rearFoot.localEulerAngles=new Vector3(0,rearFoot.localEulerAngles.y+angle,0);

    }

}
