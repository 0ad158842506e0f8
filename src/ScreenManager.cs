/*
 * Moves between menu scenes with the first input device: Action1 loads nextScreen and Action2
 * loads previousScreen. Either one is skipped when its scene name is empty or null.
 */
using UnityEngine;
using InControl;

public class ScreenManager : MonoBehaviour
{
	public string nextScreen;
	public string previousScreen;

	private InputDevice inputDevice;
	private int playerNum = 0;


	void Start()
	{
	}


	#region Update

	void Update()
	{
		inputDevice = InputManager.Devices.Count > playerNum ? InputManager.Devices[playerNum] : null;

		if (inputDevice != null)
		{
			//Next Screen
			if (inputDevice.Action1.WasPressed && nextScreen != null && nextScreen != string.Empty)
			{
				// If both buttons are pressed in one frame, both loads are requested.
				AudioController.Play("tap");
				Application.LoadLevel(nextScreen);
			}

			//Previous Screen
			if (inputDevice.Action2.WasPressed && previousScreen != null && previousScreen != string.Empty)
			{
				AudioController.Play("tap");
				Application.LoadLevel(previousScreen);
			}
		}
	}
	#endregion

}
