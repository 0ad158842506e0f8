using UnityEngine;
using InControl;

/// <summary>
/// Singleton that holds the static player references and the winner name read by the winner screen.
/// p1 to p4 must be assigned for every slot the matched case reads.
/// </summary>
public class ScoreManager
{
	public static Player p1 = null;
	public static Player p2;
	public static Player p3;
	public static Player p4;
	public static string winner;
	public static int playerCount;

	private static ScoreManager _instance;

	public static ScoreManager getInstance()
	{
		if (_instance == null)
		{
			_instance = new ScoreManager();
		}
		return _instance;
	}

	public bool checkForWin()
	{
		// The player count is the number of connected devices, not the number of players spawned.
		playerCount = InputManager.Devices.Count;

		//Check if more than one player
		if (playerCount > 1)
		{
			//Holds the lives of the other players
			int _score = 0;

			switch (playerCount)
			{
					//Check for 2 Player Mode
				case 2:
					_score = 0;		//Reset other player's score

					//If player 2 is out of lives player 1 wins
					if (p2.livesCounter == 0)
					{
						winner = "player1";
						return true;
					}
					//If player 1 is out of lives player 2 wins
					if (p1.livesCounter == 0)
					{
						winner = "player2";
						return true;
					}
					break;

					//Check for 3 Player Mode
				case 3:
					_score = 0;

					//Add up other players
					_score = p2.livesCounter + p3.livesCounter;
					//If other players are dead player 1 wins
					if (p1.livesCounter > 0 && _score == 0)
					{
						winner = "player1";
						return true;
					}

					_score = 0;
					_score = p1.livesCounter + p3.livesCounter;
					if (p2.livesCounter > 0 && _score == 0)
					{
						winner = "player2";
						return true;
					}

					_score = 0;
					_score = p1.livesCounter + p2.livesCounter;
					if (p3.livesCounter > 0 && _score == 0)
					{
						winner = "player3";
						return true;
					}
					break;

					//Check for 4 Player Mode
				case 4:
					_score = 0;

					//Add up other players
					_score = p2.livesCounter + p3.livesCounter + p3.livesCounter + p4.livesCounter;
					//If other players are dead player 1 wins
					if (p1.livesCounter > 0 && _score == 0)
					{
						winner = "player1";
						return true;
					}

					_score = 0;
					_score = p1.livesCounter + p3.livesCounter + p4.livesCounter;
					if (p2.livesCounter > 0 && _score == 0)
					{
						winner = "player2";
						return true;
					}

					_score = 0;
					_score = p1.livesCounter + p2.livesCounter + p4.livesCounter;
					if (p3.livesCounter > 0 && _score == 0)
					{
						winner = "player3";
						return true;
					}

					_score = 0;
					_score = p1.livesCounter + p2.livesCounter + p3.livesCounter;
					if (p4.livesCounter > 0 && _score == 0)
					{
						winner = "player4";
						return true;
					}
					break;

				default:
					break;
			}

		}

		// With fewer than two devices, or more than four, no win is ever reported.
		return false;
	}


	//Sets Winner to null
	public void resetWinner()
	{
		winner = null;
	}


	//Returns player count
	public int countPlayers()
	{
		return InputManager.Devices.Count;
	}

}
