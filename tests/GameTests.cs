/*
 * Drives the game through Host the way it runs: each Frame call takes one input line, with one
 * '|'-separated field a controller and space-separated button names, where '-' names no button.
 * Checks read the returned screen line and Player fields. The scene, InputManager.Devices and
 * ScoreManager are static and shared, and Load does not reset the devices, so each test sets the
 * controller count with its first frame line.
 */
using System;
using UnityEngine;
using Xunit;

//The game keeps static state (scene, devices, ScoreManager), so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job driven through the host, one input line a frame, as the game runs.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Equals the stub's Time.deltaTime, so expected velocities subtract one frame of change, as in
	/// -25f * Frame.
	/// </summary>
	const float Frame = 1f / 60f;

	/// <summary>
	/// Returns only the last frame's line, or null when frames is zero.
	/// </summary>
	static string Run(string line, int frames)
	{
		string shown = null;
		for (int i = 0; i < frames; i++)
			shown = Host.Frame(line);
		return shown;
	}

	static Player Find(string name)
	{
		// Throws if no object has that name, since List.Find then returns null.
		return GameObject.sceneObjects.Find(item => item.name == name).GetComponent<Player>();
	}

	/// <summary>
	/// P1 runs and jumps to above P2 and dives on it; returns the line shown as P1 lands.
	/// </summary>
	static string Stomp()
	{
		Host.Load("ForestLevel");
		Run("-|-", 2);
		Run("R|-", 5);
		Run("R A1|-", 1);
		Run("R|-", 14);
		// After the A2 dive, horizontal velocity is expected to be zero and vertical to be -30
		// less one frame at 25, about -30.42.
		Assert.Contains("P1 2.33,2.22 x5 Slam", Host.Frame("A2|-"));
		Assert.Equal(0f, Find("P1")._velocity.x);
		Assert.Equal(-30f - 25f * Frame, Find("P1")._velocity.y, 3);
		return Run("-|-", 4);
	}

	[Fact]
	public void StageSelectShowsAndLoadsTheChosenLevel()
	{
		Host.Load("StageSelect");
		// Show lists whichever of forest and lava is active, so R is expected to switch to the
		// lava stage.
		Assert.Equal("StageSelect | lava", Host.Frame("R"));
		Assert.Equal("StageSelect | forest", Host.Frame("L"));
		// Frame returns Load's line when a level was requested, so the new scene shows at once,
		// with P1 at its spawn (0, 0.5).
		Assert.StartsWith("ForestLevel | P1 0.00,0.50 x5", Host.Frame("A1"));

		Host.Load("StageSelect");
		Host.Frame("R");
		Assert.StartsWith("LavaLevel | P1", Host.Frame("A1"));
	}

	[Fact]
	public void MenuLoadsNextScreenAndSkipsAnEmptyPreviousScreen()
	{
		Host.Load("WinnerScreen");
		Assert.StartsWith("WinnerScreen", Host.Frame("A2"));
		Assert.Equal("StageSelect | forest", Host.Frame("A1"));
	}

	[Fact]
	public void WinnerScreenShowsOnlyTheWinnersPortrait()
	{
		ScoreManager.winner = "player3";
		// Show prints active objects named "player...", so only the winner's portrait may be
		// active.
		Assert.Equal("WinnerScreen | player3", Host.Load("WinnerScreen"));
		ScoreManager.winner = null;
		Assert.Equal("WinnerScreen | player1", Host.Load("WinnerScreen"));
	}

	[Fact]
	public void StunnedFigureStaysInKnockout()
	{
		Host.Load("WinnerScreen");
		Run("-", 2);
		Assert.Equal("Knockout", GameObject.sceneObjects.Find(item => item.name == "stunned").GetComponent<Animator>().state);
	}

	[Fact]
	public void PlayerShowsWhileItsControllerIsConnected()
	{
		Host.Load("ForestLevel");
		// One field keeps one device, and P2 is expected to be hidden without its controller.
		Assert.DoesNotContain("P2", Host.Frame("-"));
		Assert.Contains("P2 3.00,0.50 x5", Run("-|-", 2));
		Assert.DoesNotContain("P2", Host.Frame("-"));
		// "-" removed the second device; "-|-" adds a fresh one.
		Assert.Contains("P2 3.00,0.50 x5 Idle", Host.Frame("-|-"));
	}

	[Fact]
	public void MenuButtonInALevelGoesBackToStageSelect()
	{
		Host.Load("LavaLevel");
		Assert.Equal("StageSelect | forest", Host.Frame("M"));
	}

	[Fact]
	public void RunTurnsAndDampsTowardsRunSpeed()
	{
		Host.Load("ForestLevel");
		Run("-", 2);
		// 8/3 units a second for one frame is about 0.044, printed as 0.04.
		Assert.Contains("P1 0.04,0.50 x5 Run", Host.Frame("R"));
		Assert.Equal(8f / 3f, Find("P1")._velocity.x, 3);
		Assert.True(Find("P1").transform.localScale.x > 0f);

		Host.Frame("L");
		Assert.True(Find("P1").transform.localScale.x < 0f);
		Assert.Contains("Idle", Run("-", 20));
	}

	[Fact]
	public void JumpGivesOneAirJumpAndNoneAfterWalkingOffALedge()
	{
		Host.Load("ForestLevel");
		Run("-", 2);
		// sqrt(2*3*25) is about 12.25, less 25/60, giving about 11.83.
		float jump = Mathf.Sqrt(2f * 3f * 25f) - 25f * Frame;
		Assert.Contains("Jump", Host.Frame("A1"));
		Assert.Equal(jump, Find("P1")._velocity.y, 3);
		Run("-", 3);
		Host.Frame("A1");
		Assert.Equal(jump, Find("P1")._velocity.y, 3);
		Run("-", 3);
		Host.Frame("A1");
		// The third jump must not restart the rise, so velocity is below three more frames of
		// fall.
		Assert.True(Find("P1")._velocity.y < jump - 3f * 25f * Frame);

		// The ground spans x -5 to 15, so P1 walks right until it drops past x 15.
		while (Find("P1").transform.position.y >= 0.5f)
			Host.Frame("R");
		float falling = Find("P1")._velocity.y;
		Host.Frame("R A1");
		Assert.True(Find("P1")._velocity.y < falling);
	}

	[Fact]
	public void StompKnocksOutTheRivalAndRebounds()
	{
		Assert.Contains("P1 2.33,0.50 x5 Slam | P2 3.00,0.66 x5 Knockout knocked-out", Stomp());

		Host.Frame("-|-");
		// sqrt(2*1.2*25) is about 7.75, less one frame at 25.
		Assert.Equal(Mathf.Sqrt(2f * 1.2f * 25f) - 25f * Frame, Find("P1")._velocity.y, 3);
	}

	[Fact]
	public void CarriedRivalIsThrownTheWayTheCarrierFaces()
	{
		Stomp();
		Run("-|-", 40);
		Assert.Contains("P1 2.33,0.50 x5 Idle | P2 2.63,0.80 x5 Knockout knocked-out", Run("A3|-", 2));
		// Turning left moves P2 to the carrier's other side: the 0.30 offset flips from 2.33+0.30
		// to 2.29-0.30.
		Assert.Contains("P1 2.29,0.50 x5 Run | P2 1.99,0.80", Host.Frame("L A3|-"));
		Host.Frame("L|-");
		// Letting go of A3 is expected to throw P2 left.
		Assert.True(Find("P2")._velocity.x < -5f);
	}

	[Fact]
	public void EachStunRecoveryNeedsFiveMorePresses()
	{
		Stomp();
		Run("-|-", 40);
		foreach (int presses in new int[] { 5, 10 })
		{
			//P1 carries P2 while P2 mashes Action3
			for (int i = 1; i < presses; i++)
			{
				// Frames without A3 in between make each press a new WasPressed.
				Host.Frame("A3|A3");
				Host.Frame("A3|-");
			}
			Assert.True(Find("P2").isKnockedOut);
			Host.Frame("A3|A3");
			Assert.False(Find("P2").isKnockedOut);

			//Presses while not knocked out count for nothing
			for (int i = 1; i < 5; i++)
			{
				Host.Frame("-|-");
				Host.Frame("-|A3");
			}

			//P1 jumps off P2 and dives on it again; P2 falls where it is, no longer carried
			Host.Frame("A1|-");
			Run("-|-", 20);
			Host.Frame("A2|-");
			Assert.Contains("P2 2.63,0.50 x5 Knockout knocked-out", Run("-|-", 40));
		}
	}

	[Fact]
	public void FallingOffCostsALifeAndRespawnsByLevel()
	{
		foreach (string level in new string[] { "ForestLevel", "LavaLevel" })
		{
			Host.Load(level);
			string shown = null;
			// The frame that costs the life is the one expected to show the respawn.
			while (Find("P2").livesCounter == 5)
				shown = Host.Frame("-|R");
			Assert.Contains(level == "LavaLevel" ? "P2 3.00,9.75 x4" : "P2 6.00,9.75 x4", shown);
		}
	}

	[Fact]
	public void LastPlayerWithLivesWinsTheMatch()
	{
		Host.Load("ForestLevel");
		GameObject p2 = GameObject.sceneObjects.Find(item => item.name == "P2");
		string shown = null;
		// The cap ends the loop if P2 never goes inactive.
		for (int i = 0; i < 2000 && p2.activeSelf; i++)
			shown = Host.Frame("-|R");
		Assert.False(p2.activeSelf);
		Assert.Equal("player1", ScoreManager.winner);
		Assert.Equal("WinnerScreen | player1", shown);
	}

	[Fact]
	public void CheckForWinNeedsOnePlayerLeftOfTwoOrMore()
	{
		Host.Load("ForestLevel");
		Player[] players = { ScoreManager.p1, ScoreManager.p2, ScoreManager.p3, ScoreManager.p4 };
		for (int count = 3; count <= 4; count++)
		{
			// Three or four controllers are connected before the lives are set.
			Host.Frame(count == 3 ? "-|-|-" : "-|-|-|-");
			for (int winner = 0; winner < count; winner++)
			{
				for (int i = 0; i < count; i++)
					players[i].livesCounter = i == winner ? 1 : 0;
				Assert.True(ScoreManager.getInstance().checkForWin());
				Assert.Equal("player" + (winner + 1), ScoreManager.winner);
			}
			players[0].livesCounter = 1;
			Assert.False(ScoreManager.getInstance().checkForWin());
		}

		Host.Frame("-");
		players[1].livesCounter = 0;
		Assert.False(ScoreManager.getInstance().checkForWin());
	}
}
