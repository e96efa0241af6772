/*
 * Handles a score diamond: it flies out from a hit role and gets collected by any team member.
 * MoveToDestination, called by DiamondManager, picks a landing point and sets isMove. Update then
 * steps the diamond there and re-enables its collider on arrival. On pickup it tweens into the
 * eater, adds its score through RoleFunction.Eat, and after 0.3 s returns to the manager's pool,
 * parked off-screen.
 */
using UnityEngine;

public class Diamond : MonoBehaviour
{
	public DiamondManager diamondManager;
	private TweenScale scale;
	private UIWidget widget;
	private BoxCollider2D box;
	public int score;
	private bool isMove;
	private Vector3 destination;
	private float animTime = 0.2f;
	private float moveTime = 0.3f;
	private float timer;
	private Vector3 startPos;
	private Vector3 endPos;
	private Vector3 centerPos;
	private float moveSpeed = 10;
	private Vector3 centerUpPos = new Vector3(0, 1f, 0);

	void Awake()
	{
		scale = GetComponent<TweenScale>();
		widget = GetComponent<UIWidget>();
		box = GetComponent<BoxCollider2D>();
		scale.duration = 0.3f;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("TeamA") || other.CompareTag("TeamB"))
		{
			// Disabling the collider first stops a second role from collecting the same diamond
			// during its 0.2 s shrink.
			box.enabled = false;
			iTween.MoveTo(gameObject, other.transform.position, animTime);
			iTween.ScaleTo(gameObject, Vector2.zero, animTime);
			other.GetComponent<RoleFunction>().Eat(score);
			Invoke("MoveToPool", 0.3f);
			if (other.GetComponent<RoleFunction>().isPlayer)
			{
				MusicManager._instance.SoundManager(other.GetComponent<RoleFunction>()._audio, 4);
			}
			else
			{
				// An AI that collects a diamond drops whatever it was doing and returns to Idle.
				other.GetComponent<AI>().Init();
			}
		}
	}

	void MoveToPool()
	{
		diamondManager.diamondPool.Enqueue(gameObject);
		transform.localPosition = new Vector2(2000, 2000);
	}

	public void MoveToDestination(Transform attacker, Transform damager)
	{
		scale.ResetToBeginning();
		scale.PlayForward();
		// The landing point is the diamond-to-attacker direction, rotated by GetAngle degrees and
		// scaled by the damaged role's bodyScale times 120 to 299, offset from the damaged role's
		// position.
		destination = Quaternion.Euler(0, 0, GetAngle()) * (attacker.localPosition - transform.localPosition).normalized * damager.GetComponent<RoleFunction>().bodyScale * Random.Range(120, 300) + damager.localPosition;
		// x values inside the band (-min-10, min+10), that is (-50, 50) with min 40, are pushed to
		// the attacker's side; for example x = 20 with the attacker at x = -300 becomes -50.
		// Outside that band x is clamped to ±max, and y is always clamped to ±max.
		if (destination.x > -diamondManager.min - 10 && destination.x < diamondManager.min + 10)
		{
			if (attacker.localPosition.x < 0)
			{
				destination = new Vector2(-diamondManager.min - 10, destination.y);
			}
			else
			{
				destination = new Vector2(diamondManager.min + 10, destination.y);
			}
		}
		else if (destination.x < -diamondManager.max)
		{
			destination = new Vector2(-diamondManager.max, destination.y);
		}
		else if (destination.x > diamondManager.max)
		{
			destination = new Vector2(diamondManager.max, destination.y);
		}
		if (destination.y > diamondManager.max)
		{
			destination = new Vector2(destination.x, diamondManager.max);
		}
		else if (destination.y < -diamondManager.max)
		{
			destination = new Vector2(destination.x, -diamondManager.max);
		}
		isMove = true;
	}

	/// <summary>
	/// Random.Range(0, 150) gives 0 to 149; draws from 1 to 19 are redrawn, so the result is 0 or
	/// 20 to 149.
	/// </summary>
	private int GetAngle()
	{
		int rotateAngle = Random.Range(0, 150);
		if (rotateAngle > 0 && rotateAngle < 20)
		{
			rotateAngle = GetAngle();
		}
		return rotateAngle;
	}

	void Update()
	{
		if (isMove)
		{
			// Positions are taken relative to a point just below the midpoint and shifted back
			// after the step. The diamond advances at most moveSpeed (10) units per frame along
			// the straight line to destination.
			centerPos = (transform.localPosition + destination) * 0.5f;
			centerPos -= centerUpPos;
			startPos = transform.localPosition - centerPos;
			endPos = destination - centerPos;
			transform.localPosition = Vector2.MoveTowards(startPos, endPos, moveSpeed);
			transform.localPosition += centerPos;
			if (Vector2.Distance(transform.localPosition, destination) < 1)
			{
				// Once landed, the diamond drops to depth 0 and can be collected again.
				widget.depth = 0;
				box.enabled = true;
				isMove = false;
			}
		}
	}
}
