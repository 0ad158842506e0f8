/*
 * Shows the sprite of the player that ScoreManager recorded as winner by first hiding all four,
 * then enabling the matching one.
 */
using UnityEngine;

public class ShowWinner : MonoBehaviour
{
	public GameObject p1;
	public GameObject p2;
	public GameObject p3;
	public GameObject p4;

	// Use this for initialization
	void Start()
	{
		p1.SetActive(false);
		p2.SetActive(false);
		p3.SetActive(false);
		p4.SetActive(false);

		string player = ScoreManager.winner;

		switch (player)
		{
			case "player1":
				p1.SetActive(true);
				break;
			case "player2":
				p2.SetActive(true);
				break;
			case "player3":
				p3.SetActive(true);
				break;
			case "player4":
				p4.SetActive(true);
				break;
			// A null or unknown winner falls back to showing player one.
			default:
				p1.SetActive(true);
				break;
		}

	}

	// Update is called once per frame
	void Update()
	{

	}
}
