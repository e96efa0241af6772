/*
 * Eases the camera toward the sibling named "player" each physics step, covering smoothness ×
 * fixedDeltaTime of the gap, or 14% per step at 0.02 s.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	Transform player;
	private float smoothness = 7;

	private void Start()
	{
		player = transform.parent.Find("player");
	}

	private void FixedUpdate()
	{
		transform.localPosition = Vector2.Lerp(transform.localPosition, player.localPosition, Time.fixedDeltaTime * smoothness);
	}
}
