/*
 * Builds a match: reads the chosen role and a name list, randomly mirrors the background, and
 * spawns two five-role teams, with the player in the middle of team A. It then sets the camera's
 * music from saved preferences. AI reads teamA, teamB and the obstacle arrays from here, and
 * GetName hands out random names, with listed names not repeated.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	private string[] names;
	List<string> usedNames = new List<string>();
	private Transform _camera;
	private AudioSource _audio;
	public Transform[] obstacleA;
	public Transform[] obstacleB;
	private string playerUseRole;

	void Awake()
	{
		playerUseRole = PlayerPrefs.GetString("useRole");
		// Values 6 to 9 of 0 to 9 mirror the background, a 40% chance. The digits after "role_"
		// (five characters) pick the role; any role numbered 1 or lower becomes role_1 when
		// mirrored and role_0 otherwise.
		if (Random.Range(0, 10) > 5)
		{
			transform.Find("bg").localScale = new Vector3(-1, 1, 1);
			if (int.Parse(playerUseRole.Substring(5)) <= 1)
			{
				playerUseRole = "role_1";
			}
		}
		else if (int.Parse(playerUseRole.Substring(5)) <= 1)
		{
			playerUseRole = "role_0";
		}
		ReadName();
		InsTeam();
	}

	private int createWhich = 3;
	/// <summary>
	/// In half the cases createWhich becomes 0 or 1 with equal odds; otherwise it becomes 3.
	/// </summary>
	private void JudgeCreateSpecialRole()
	{
		if (Random.Range(0, 10) < 5)
		{
			if (Random.Range(0, 2) == 0)
			{
				createWhich = 0;
			}
			else
			{
				createWhich = 1;
			}
		}
		else
		{
			createWhich = 3;
		}
	}

	private void InsTeam()
	{
		for (int i = 0; i < 10; i++)
		{
			Object roleObj;
			GameObject roleGo;
			// Indexes 0 to 4 form team A at x = -400 and 5 to 9 form team B at x = 400. Both rows
			// run from y = -600 to 600 in steps of 300, so the player at index 2 starts at y = 0.
			if (i < 5)
			{
				if (i == 2)
				{
					roleObj = Resources.Load("Prefab/role/" + playerUseRole, typeof(GameObject));
					roleGo = Instantiate(roleObj as GameObject, transform);
					roleGo.name = "player";
					roleGo.AddComponent<PlayerController>();
				}
				else
				{
					// Random.Range(0, 7) picks AI roles from role_0 to role_6.
					roleObj = LoadRole(Random.Range(0, 7));
					roleGo = Instantiate(roleObj, transform) as GameObject;
					roleGo.AddComponent<AI>();
				}
				roleGo.transform.tag = "TeamA";
				teamA[i] = roleGo.transform;
				roleGo.GetComponent<RoleFunction>().team = RoleFunction.Team.A;
				roleGo.transform.localPosition = new Vector2(-400, -600 + 300 * i);
			}
			else
			{
				roleObj = LoadRole(Random.Range(0, 7));
				roleGo = Instantiate(roleObj, transform) as GameObject;
				teamB[i - 5] = roleGo.transform;
				roleGo.transform.tag = "TeamB";
				roleGo.GetComponent<RoleFunction>().team = RoleFunction.Team.B;
				roleGo.AddComponent<AI>();
				roleGo.transform.localPosition = new Vector2(400, -600 + 300 * (i - 5));
			}
			roleGo.GetComponent<RoleFunction>().codeName = roleObj.name;
		}
	}

	private Object LoadRole(int index)
	{
		return Resources.Load("Prefab/role/role_" + index, typeof(GameObject));
	}

	private void ReadName()
	{
		// Each line of the "name" text asset is one candidate name.
		names = Resources.Load("name", typeof(TextAsset)).ToString().Split('\n');
	}

	void Start()
	{
		_camera = transform.Find("Camera");
		_audio = _camera.GetComponent<AudioSource>();
		// A saved music value of 0 turns the camera's audio off; any other value turns it on.
		switch (PlayerPrefs.GetInt("music"))
		{
			case 0:
				_audio.enabled = false;
				break;
			default:
				_audio.enabled = true;
				break;
		}
	}

	public string GetName()
	{
		string gName;

		// Three times in ten, the name is a fixed prefix plus six random digits from 0 to 8, and
		// it is not recorded in usedNames. Otherwise a random listed name is drawn, redrawn while
		// already used, and recorded.
		if (Random.Range(0, 10) < 3)
		{
			gName = "游客";
			for (int i = 0; i < 6; i++)
			{
				gName += Random.Range(0, 9).ToString();
			}
		}
		else
		{
			gName = names[Random.Range(0, names.Length)];
			if (usedNames.Contains(gName))
			{
				gName = GetName();
			}
			usedNames.Add(gName);
		}
		return gName;
	}

	public Transform[] teamA = new Transform[5];
	public Transform[] teamB = new Transform[5];
}
