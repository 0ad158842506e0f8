/*
 * Lets the first input device pick between two stages: left or right highlights the forest or lava
 * preview, and Action1 loads the scene for the current choice.
 */
using UnityEngine;
using InControl;

public class StageSelection : MonoBehaviour
{
	public GameObject forestLevel;
	public GameObject lavaLevel;

	private InputDevice inputDevice;
	private int playerNum = 0;
	/// <summary>
	/// 0 means the forest level and 1 means the lava level; it starts at 0, so pressing Action1
	/// right away loads the forest level.
	/// </summary>
	private int level;


	void Start()
	{
	}


	#region Update

	void Update()
	{
		inputDevice = InputManager.Devices.Count > playerNum ? InputManager.Devices[playerNum] : null;

		if (inputDevice != null)
		{
			//Start Game on level
			if (inputDevice.Action1.WasPressed)
			{
				AudioController.Play("tap");
				if (level == 0)
				{
					Application.LoadLevel("ForestLevel");
				}
				else
				{
					Application.LoadLevel("LavaLevel");
				}
			}


			//Toggle levels
			if (inputDevice.Direction.Left.WasPressed)
			{
				AudioController.Play("tap");
				level = 0;
				forestLevel.SetActive(true);
				lavaLevel.SetActive(false);
			}


			//Toggle levels
			if (inputDevice.Direction.Right.WasPressed)
			{
				AudioController.Play("tap");
				level = 1;
				forestLevel.SetActive(false);
				lavaLevel.SetActive(true);
			}

		}
	}
	#endregion

}
