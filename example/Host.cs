//The host: it does the engine's part. It builds each scene's objects, reads one frame of controller
//input a line from standard input, runs the frame and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using InControl;

public static class Host
{
	//The pairs of players whose boxes overlapped last frame
	private static HashSet<string> _overlaps = new HashSet<string>();

	static void Main()
	{
		Console.WriteLine(Load("StageSelect"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Frame(line));
		}
	}

	/// <summary>
	/// Builds the named scene, wakes every object and starts the active ones; returns what shows.
	/// </summary>
	public static string Load(string level)
	{
		GameObject.sceneObjects.Clear();
		_overlaps.Clear();
		Application.loadedLevelName = level;
		Application.levelToLoad = null;

		if (level == "StageSelect")
		{
			StageSelection selection = new GameObject("StageSelection").AddComponent<StageSelection>();
			selection.forestLevel = new GameObject("forest");
			selection.lavaLevel = new GameObject("lava");
			selection.lavaLevel.SetActive(false);
		}
		else if (level == "WinnerScreen")
		{
			ShowWinner winner = new GameObject("ShowWinner").AddComponent<ShowWinner>();
			winner.p1 = new GameObject("player1");
			winner.p2 = new GameObject("player2");
			winner.p3 = new GameObject("player3");
			winner.p4 = new GameObject("player4");
			GameObject stunned = new GameObject("stunned");
			stunned.AddComponent<Animator>();
			stunned.AddComponent<ShowStunned>();
			new GameObject("ScreenManager").AddComponent<ScreenManager>().nextScreen = "StageSelect";
		}
		else
		{
			GameObject ground = new GameObject("ground");
			ground.transform.position = new Vector3(5f, -0.5f, 0f);
			ground.AddComponent<Collider2D>().size = new Vector2(20f, 1f);

			for (int i = 0; i < 4; i++)
			{
				GameObject body = new GameObject("P" + (i + 1));
				body.tag = "Player";
				body.transform.position = new Vector3(i * 3f, 0.5f, 0f);
				Collider2D box = body.AddComponent<Collider2D>();
				box.size = new Vector2(1f, 1f);
				box.isTrigger = true;
				body.AddComponent<Renderer>();
				body.AddComponent<Animator>();
				body.AddComponent<CharacterController2D>();
				Player player = body.AddComponent<Player>();
				player.playerNum = i;
				player.blurSprite = new GameObject("blurSprite");
				player.livesIcon = new GameObject("livesIcon");
				player.livesText = new GameObject("livesText").AddComponent<TextMesh>();
			}
		}

		foreach (GameObject item in GameObject.sceneObjects)
			item.SendMessage("Awake");
		foreach (GameObject item in GameObject.sceneObjects)
		{
			if (item.activeSelf)
				item.SendMessage("Start");
		}
		return Show();
	}

	/// <summary>
	/// Runs one frame with the buttons that the line holds, one field a controller; returns what shows.
	/// </summary>
	public static string Frame(string line)
	{
		string[] fields = line == string.Empty ? new string[0] : line.Split('|');
		List<InputDevice> devices = InputManager.Devices;
		if (devices.Count > fields.Length)
			devices.RemoveRange(fields.Length, devices.Count - fields.Length);
		while (devices.Count < fields.Length)
			devices.Add(new InputDevice());
		for (int i = 0; i < fields.Length; i++)
			devices[i].Update(fields[i].Split(' '));

		foreach (GameObject item in GameObject.sceneObjects)
		{
			if (item.activeSelf)
				item.SendMessage("Update");
		}

		SendTriggers();

		if (Application.levelToLoad != null)
			return Load(Application.levelToLoad);
		return Show();
	}

	/// <summary>
	/// Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D between active players whose
	/// boxes start, go on or stop overlapping.
	/// </summary>
	static void SendTriggers()
	{
		List<GameObject> players = GameObject.sceneObjects.FindAll(item => item.activeSelf && item.CompareTag("Player"));
		HashSet<string> overlaps = new HashSet<string>();

		foreach (GameObject a in players)
		{
			foreach (GameObject b in players)
			{
				string pair = a.name + b.name;
				Vector3 gap = a.transform.position - b.transform.position;
				if (a == b || Math.Abs(gap.x) >= 1f || Math.Abs(gap.y) >= 1f)
				{
					if (_overlaps.Contains(pair))
						a.SendMessage("OnTriggerExit2D", b.GetComponent<Collider2D>());
					continue;
				}

				overlaps.Add(pair);
				a.SendMessage(_overlaps.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", b.GetComponent<Collider2D>());
			}
		}
		_overlaps = overlaps;
	}

	/// <summary>
	/// The loaded level's name, then each thing on show.
	/// </summary>
	static string Show()
	{
		string shown = Application.loadedLevelName;
		foreach (GameObject item in GameObject.sceneObjects)
		{
			if (!item.activeSelf)
				continue;
			Player player = item.GetComponent<Player>();
			if (item.name == "forest" || item.name == "lava" || item.name.StartsWith("player"))
				shown += " | " + item.name;
			else if (player != null && player.renderer.enabled)
				shown += string.Format(CultureInfo.InvariantCulture, " | {0} {1:0.00},{2:0.00} {3} {4}{5}", item.name, item.transform.position.x, item.transform.position.y, player.livesText.text, item.GetComponent<Animator>().state, player.isKnockedOut ? " knocked-out" : string.Empty).TrimEnd();
		}
		return shown;
	}
}
