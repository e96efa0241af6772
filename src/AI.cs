/*
 * Drives a computer-controlled role as a timed state machine, called from FixedUpdate whenever
 * RoleFunction reports the role free to act. Idle waits a random delay and then picks the nearest
 * living enemy to lick, switching to Attack when that enemy has crossed into the other area.
 * Collisions with river, boundary and obstacles reset the state or redirect targetDir. Each step
 * turns transform.up toward targetDir and moves via RoleFunction, except GoHome, which steers
 * itself toward a target and tongues a random obstacle of its own team on arrival. Init is the
 * shared reset that every timeout and abort goes through.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI : MonoBehaviour
{
	public enum State { Idle, Lick, Attack, Avoid, Eating, GoHome };
	public State state;
	public Transform target;
	public Vector2 targetDir;
	private GameManager gameManager;
	private RoleFunction rf;
	public Transform[] otherTeam;
	/// <summary>
	/// Largest angle in degrees between facing and target at which Lick may fire the tongue; set to
	/// 10 in Start.
	/// </summary>
	private int lickOffsetAngle;
	private int goHomeOffsetAngle = 5;
	private float lickRate;
	private float lickTimer;
	private int lickCurCount;
	private float turnSpeed = 7;
	private List<Transform> canLickTarget = new List<Transform>();
	/// <summary>
	/// Shared by Lick, Attack and Eating; it is cleared only when it expires, not by Init.
	/// </summary>
	public float keepTimer;
	private float eatTime = 3;
	private float lickTime = 4;
	private float attackTime = 7;
	private int tongueLength = 450;
	private int lickCount = 2;

	void Start()
	{
		Instantiate(Resources.Load("Prefab/view", typeof(GameObject)), transform);
		gameManager = transform.parent.GetComponent<GameManager>();
		rf = GetComponent<RoleFunction>();
		if (rf.team == RoleFunction.Team.A)
		{
			otherTeam = gameManager.teamB;
		}
		else
		{
			otherTeam = gameManager.teamA;
		}
		lickOffsetAngle = 10;
		Init();
	}

	public void Init()
	{
		// A role heading home while still in the other area keeps its GoHome target, so collisions
		// and timeouts cannot cancel the trip.
		if (state == State.GoHome && rf.anotherArea)
		{
			return;
		}
		lickRate = Random.Range(2f, 3.5f);
		target = null;
		state = State.Idle;
		// Near the centre line x = 0 (within half the scaled body width plus 50), the role is sent
		// away from it: (x, 0) normalised gives a unit vector pointing away from the centre, then
		// it is rotated by a random angle from -60 to 59 degrees.
		if (Vector2.Distance(transform.localPosition, new Vector2(0, transform.localPosition.y)) <= rf.widget.localSize.x * 0.5f * rf.bodyScale + 50)
		{
			targetDir = Quaternion.Euler(0, 0, Random.Range(-60, 60)) * (transform.position - new Vector3(0, transform.position.y)).normalized;
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (!rf.anotherArea)
		{
			if (other.collider.CompareTag("River"))
			{
				// While licking, a river hit only aborts the lick if the target is beyond tongue
				// reach (450).
				if (state == State.Lick)
				{
					if (Vector2.Distance(target.localPosition, transform.localPosition) > tongueLength)
					{
						Init();
					}
				}
				else if (state == State.Idle)
				{
					targetDir = Quaternion.Euler(0, 0, Random.Range(-60, 60)) * (transform.position - new Vector3(0, transform.position.y)).normalized;
				}
			}
			else if (other.collider.CompareTag("Boundary"))
			{
				if (state == State.Idle)
				{
					targetDir = Quaternion.Euler(0, 0, Random.Range(90, 180)) * transform.up;
				}
			}
			else if (other.collider.CompareTag("Obstacle"))
			{
				// Obstacles are ignored while attacking or when the obstacle lies behind the
				// facing direction (more than 90 degrees off transform.up).
				if (state == State.Attack || Vector2.Angle(other.transform.position - transform.position, transform.up) > 90)
				{
					return;
				}
				Init();
				targetDir = Quaternion.Euler(0, 0, Random.Range(90, 180)) * transform.up;
			}
		}
	}

	void FixedUpdate()
	{
		if (rf.isCaught || rf.tongueParent.catchObstacle || rf.isBeatBack || rf.stopMove)
		{
			return;
		}
		AIState();
	}

	private void AIState()
	{
		switch (state)
		{
			case State.Idle:
				// Time.deltaTime inside FixedUpdate is the fixed step, so lickTimer counts physics
				// time. After lickRate seconds (2 to 3.5) the role starts a lick. If ChooseTarget
				// finds no enemy it calls Init, which puts the role back to Idle.
				lickTimer += Time.deltaTime;
				if (lickTimer >= lickRate)
				{
					lickTimer = 0;
					state = State.Lick;
					target = ChooseTarget();
				}
				break;
			case State.Lick:
				if (target == null)
				{
					return;
				}
				targetDir = (target.position - transform.position).normalized;
				if (lickCurCount < lickCount)
				{
					// The tongue fires only when it is idle, not cooling, and the role faces the
					// target within lickOffsetAngle. After lickCount (2) shots the count resets
					// and the role returns to Idle.
					if (!rf.tongueCooling && !rf._tongueParent.gameObject.activeSelf && Vector2.Angle(transform.up, targetDir) < lickOffsetAngle)
					{
						rf._tongueParent.gameObject.SetActive(true);
						lickCurCount++;
						if (lickCurCount >= lickCount)
						{
							lickCurCount = 0;
							Init();
						}
					}
				}
				else if (Vector2.Distance(transform.localPosition, target.localPosition) > tongueLength)
				{
					lickCurCount = 0;
					Init();
				}
				// The lick gives up after lickTime (4 s) of shared keepTimer.
				KeepCurStateTime(lickTime);
				break;
			case State.Attack:
				targetDir = (target.position - transform.position).normalized;
				// Within 200 units the weapon object is switched on unless it is already active,
				// cooling, or the tongue is holding a target. Farther away, the role drops back to
				// Lick; the break still lets the common turn-and-move step run.
				if (Vector2.Distance(target.localPosition, transform.localPosition) < 200)
				{
					if (!rf.attack.activeSelf && !rf.weaponCooling && !rf.tongueParent.catchTarget)
					{
						rf.attack.SetActive(true);
					}
				}
				else
				{
					state = State.Lick;
					break;
				}
				// Attack ends once the target is back in its own area or dead, or after attackTime
				// (7 s).
				if (!target.GetComponent<RoleFunction>().anotherArea || target.GetComponent<RoleFunction>().isDeath)
				{
					Init();
				}
				KeepCurStateTime(attackTime);
				break;
			case State.Avoid:
				break;
			case State.Eating:
				if (target == null)
				{
					Init();
				}
				else
				{
					KeepCurStateTime(eatTime);
				}
				break;
			case State.GoHome:
				// GoHome does its own turning and moving here, because the common step below skips
				// this state.
				targetDir = (target.localPosition - transform.localPosition).normalized;
				transform.up = Vector2.Lerp(transform.up, targetDir, Time.deltaTime * turnSpeed);
				if (Vector2.Distance(transform.localPosition, target.localPosition) > tongueLength)
				{
					rf.Move();
				}
				else if (!rf._tongueParent.gameObject.activeSelf && !rf.tongueCooling && Vector2.Angle(transform.up, targetDir) < goHomeOffsetAngle)
				{
					rf._tongueParent.gameObject.SetActive(true);
					if (rf.team == RoleFunction.Team.A)
					{
						target = gameManager.obstacleA[Random.Range(0, gameManager.obstacleA.Length)];
					}
					else
					{
						target = gameManager.obstacleB[Random.Range(0, gameManager.obstacleB.Length)];
					}
				}
				break;
			default:
				break;
		}
		if (state != State.GoHome)
		{
			transform.up = Vector2.Lerp(transform.up, targetDir, Time.deltaTime * turnSpeed);
			rf.Move();
		}
	}

	/// <summary>
	/// Rebuilds canLickTarget with every member of the enemy team that is not dead.
	/// </summary>
	private void CanLickTarget()
	{
		canLickTarget.Clear();
		for (int i = 0; i < otherTeam.Length; i++)
		{
			if (!otherTeam[i].GetComponent<RoleFunction>().isDeath)
			{
				canLickTarget.Add(otherTeam[i]);
			}
		}

	}

	/// <summary>
	/// Sorts the living enemies by distance with a bubble sort and returns the nearest; for example
	/// distances 300, 100 and 200 sort to 100, 200, 300. If the nearest enemy is in the other area,
	/// this also sets target and switches the state to Attack. A single candidate is returned
	/// without that check.
	/// </summary>
	private Transform ChooseTarget()
	{
		CanLickTarget();
		if (canLickTarget.Count == 0)
		{
			Init();
			return null;
		}
		if (canLickTarget.Count <= 1)
		{
			return canLickTarget[0];
		}
		for (int i = 0; i < canLickTarget.Count - 1; i++)
		{
			for (int j = 0; j < canLickTarget.Count - i - 1; j++)
			{
				if (Vector2.Distance(canLickTarget[j].position, transform.position) > Vector2.Distance(canLickTarget[j + 1].position, transform.position))
				{
					Transform tmp = canLickTarget[j];
					canLickTarget[j] = canLickTarget[j + 1];
					canLickTarget[j + 1] = tmp;
				}
			}
		}
		if (canLickTarget[0].GetComponent<RoleFunction>().anotherArea)
		{
			target = canLickTarget[0];
			state = State.Attack;
		}
		return canLickTarget[0];
	}

	/// <summary>
	/// Bubble-sorts the caller's array in place by distance from this role, so the caller sees the
	/// new order, then heads for the nearest entry.
	/// </summary>
	public void GoHome(Transform[] tsf)
	{
		for (int i = 0; i < tsf.Length - 1; i++)
		{
			for (int j = 0; j < tsf.Length - i - 1; j++)
			{
				if (Vector2.Distance(transform.position, tsf[j].position) > Vector2.Distance(transform.position, tsf[j + 1].position))
				{
					Transform tmp = tsf[j];
					tsf[j] = tsf[j + 1];
					tsf[j + 1] = tmp;
				}
			}
		}
		target = tsf[0];
		state = State.GoHome;
	}

	/// <summary>
	/// Adds the frame time to keepTimer and resets the role through Init once keepTime is reached.
	/// </summary>
	private void KeepCurStateTime(float keepTime)
	{
		keepTimer += Time.deltaTime;
		if (keepTimer >= keepTime)
		{
			keepTimer = 0;
			Init();
		}
	}
}
