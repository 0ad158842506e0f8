//Stand-in for the InControl input library: the connected controllers, by index, with the buttons
//that src/ reads. The host sets which buttons each controller holds, once a frame.
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		public static List<InputDevice> Devices = new List<InputDevice>();
	}

	public class InputControl
	{
		public bool IsPressed;
		//True on the first frame the button is held
		public bool WasPressed;
		//True on the first frame after it is let go
		public bool WasReleased;

		public void Update(bool held)
		{
			WasPressed = held && !IsPressed;
			WasReleased = !held && IsPressed;
			IsPressed = held;
		}
	}

	public class DirectionControl
	{
		public float X;
		public InputControl Left = new InputControl();
		public InputControl Right = new InputControl();

		public void Update(bool left, bool right)
		{
			Left.Update(left);
			Right.Update(right);
			X = (right ? 1f : 0f) - (left ? 1f : 0f);
		}
	}

	public class InputDevice
	{
		public InputControl Action1 = new InputControl();
		public InputControl Action2 = new InputControl();
		public InputControl Action3 = new InputControl();
		public DirectionControl Direction = new DirectionControl();
		private InputControl _menu = new InputControl();

		public bool MenuWasPressed
		{
			get { return _menu.WasPressed; }
		}

		/// <summary>
		/// Sets the buttons held this frame, by the host's names: A1, A2, A3, L, R and M.
		/// </summary>
		public void Update(ICollection<string> held)
		{
			Action1.Update(held.Contains("A1"));
			Action2.Update(held.Contains("A2"));
			Action3.Update(held.Contains("A3"));
			Direction.Update(held.Contains("L"), held.Contains("R"));
			_menu.Update(held.Contains("M"));
		}
	}
}
