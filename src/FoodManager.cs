/*
 * Spawns 20 food items, ten marked isHigh and ten not, on one half of the field chosen by
 * direction. It also supplies their random respawn positions. center = (630 - 50) / 2 = 290.
 */
using UnityEngine;

public class FoodManager : MonoBehaviour
{
	public enum Direction { Left, Right }
	public Direction direction;
	private Vector2 pos;
	int min = 50;
	int max = 630;
	int center;

	void Start()
	{
		center = (max - min) / 2;
		Object food = Resources.Load("Prefab/food", typeof(GameObject));
		GameObject fGo;
		for (int i = 0; i < 10; i++)
		{
			fGo = Instantiate(food, transform) as GameObject;
			fGo.GetComponent<Food>().isHigh = true;
			fGo.GetComponent<Food>().foodManager = this;
			fGo.transform.localPosition = RandomPos(true);
		}
		for (int i = 0; i < 10; i++)
		{
			fGo = Instantiate(food, transform) as GameObject;
			fGo.GetComponent<Food>().isHigh = false;
			fGo.GetComponent<Food>().foodManager = this;
			fGo.transform.localPosition = RandomPos(false);
		}
	}

	public Vector2 RandomPos(bool isHigh)
	{
		// On the right, isHigh food gets x in [50, 290) and other food x in [290, 630). The left
		// side mirrors this, and y is always in [-630, 630).
		if (direction == Direction.Right)
		{
			if (isHigh)
			{
				pos = new Vector2(Random.Range(min, center), Random.Range(-max, max));
			}
			else
			{
				pos = new Vector2(Random.Range(center, max), Random.Range(-max, max));
			}
		}
		else
		{
			if (isHigh)
			{
				pos = new Vector2(Random.Range(-center, -min), Random.Range(-max, max));
			}
			else
			{
				pos = new Vector2(Random.Range(-max, -center), Random.Range(-max, max));
			}
		}
		return pos;
	}
}
