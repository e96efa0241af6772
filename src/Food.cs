/*
 * Handles a food item: on contact with a team member it tweens into the eater, gives 5 points,
 * then after 0.6 s respawns at a random spot in its own band via FoodManager and grows back to
 * full size.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
	public bool isHigh;
	public FoodManager foodManager;
	private float animTime = 0.5f;
	private int score = 5;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("TeamA") || other.CompareTag("TeamB"))
		{
			iTween.MoveTo(gameObject, other.transform.position, animTime);
			iTween.ScaleTo(gameObject, Vector2.zero, animTime);
			other.GetComponent<RoleFunction>().Eat(score);
			Invoke("Hide", 0.6f);
		}
	}

	void Hide()
	{
		transform.localPosition = foodManager.RandomPos(isHigh);
		iTween.ScaleTo(gameObject, new Vector3(1, 1, 1), animTime);
	}
}
