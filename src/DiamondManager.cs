/*
 * Turns a dropped score into diamonds of four denominations and launches them. The diamonds are
 * reused from diamondPool when available and otherwise instantiated. Diamond enqueues itself back
 * into the pool after being collected, and reads min and max from this manager to clamp its
 * landing point.
 */
using UnityEngine;
using System.Collections.Generic;

public class DiamondManager : MonoBehaviour
{
	private GameObject diamondGo;
	private int dropDiamond;
	public Queue<GameObject> diamondPool = new Queue<GameObject>();

	int smallSize = 30;
	int middleSize = 55;
	int largeSize = 75;
	int superSize = 70;
	int smallScore = 1;
	int middleScore = 10;
	int largeScore = 100;
	int superScore = 1000;
	int superCount, largeCount, middleCount, smallCount;
	private Object diamondObj;
	public int min = 40;
	public int max = 630;

	private void Start()
	{
		diamondObj = Resources.Load("Prefab/diamond", typeof(GameObject));
	}

	public void InsDiamond(int dropScore, Vector2 pos, int depth, Transform other, Transform self)
	{
		// Greedy split into 1000, 100, 10 and 1 point pieces; for example 1234 gives 1, 2, 3 and 4
		// pieces, ten diamonds in all.
		superCount = dropScore / superScore;
		largeCount = (dropScore % superScore) / largeScore;
		int tmpSize = (dropScore % superScore) % largeScore;
		middleCount = tmpSize / middleScore;
		smallCount = (tmpSize % middleScore) / smallScore;
		dropDiamond = superCount + largeCount + middleCount + smallCount;
		for (int i = 0; i < dropDiamond; i++)
		{
			if (diamondPool.Count > 0)
			{
				diamondGo = diamondPool.Dequeue();
			}
			else
			{
				diamondGo = Instantiate(diamondObj) as GameObject;
				diamondGo.transform.parent = transform;
				// New diamonds start at zero scale; the scale tween in MoveToDestination grows
				// them.
				diamondGo.transform.localScale = Vector2.zero;
			}
			if (superCount > 0)
			{
				diamondGo.GetComponent<UIWidget>().width = superSize;
				diamondGo.GetComponent<Diamond>().score = superScore;
				superCount--;
			}
			else if (largeCount > 0)
			{
				diamondGo.GetComponent<UIWidget>().width = largeSize;
				diamondGo.GetComponent<Diamond>().score = largeScore;
				largeCount--;
			}
			else if (middleCount > 0)
			{
				diamondGo.GetComponent<UIWidget>().width = middleSize;
				diamondGo.GetComponent<Diamond>().score = middleScore;
				middleCount--;
			}
			else
			{
				diamondGo.GetComponent<UIWidget>().width = smallSize;
				diamondGo.GetComponent<Diamond>().score = smallScore;
			}
			diamondGo.transform.localPosition = pos;
			// Each diamond is drawn one level above the given depth while flying; Diamond resets
			// it to 0 on landing.
			diamondGo.GetComponent<UIWidget>().depth = depth + 1;
			diamondGo.GetComponent<Diamond>().diamondManager = this;
			diamondGo.GetComponent<Diamond>().MoveToDestination(other, self);
		}
	}

	void OnDestroy()
	{
		diamondPool.Clear();
	}
}
