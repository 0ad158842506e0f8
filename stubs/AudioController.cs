//Stand-in for the audio library's AudioController. There is no sound device here, so Play prints
//the sound's name on its own line.
using System;

public static class AudioController
{
	public static void Play(string name)
	{
		Console.WriteLine("sound " + name);
	}
}
