// Plays the Unity player's part: the engine can't run here, so this program loads the game's scene (the "Main"
// GameObject with the game's start script and the Tapjoy component), sends the scripts Unity's messages once a
// frame and feeds the input that the commands on standard input give, one a line:
//   frames N       run N frames
//   tap X Y        touch the screen at X,Y (pixels from the top left): down for one frame, up the next
//   key NAME       press a Canvas key for one frame (ENTER, SOFT1, SOFT2, UP, DOWN, LEFT, RIGHT, or its value),
//                  or BACK, the device's back button
//   text STRING    the text typed into the open (or next) text entry panel, closed with OK; runs one frame
//   button yes|no|ok   the button the device's next dialog is answered with
//   screen         print the texts drawn in the last frame with their positions
//   quit           end the program
// Lines starting with # and empty lines are skipped. What the device shows (dialogs, toasts) is printed too.
// The program ends when the game has ended (the application terminated or no form is left); on quit and at the
// end of input it first runs frames while the game still asks whether to end.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scene scene = new Scene();
			try
			{
				scene.Load();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("! the scene can't be loaded: " + e.Message);
				return 1;
			}
			scene.Frames(1);
			TextReader input = Console.In;
			for (string line = input.ReadLine(); line != null; line = input.ReadLine())
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				Console.Out.WriteLine("> " + line);
				try
				{
					if (!scene.Command(line, Console.Out) || scene.Ended())
					{
						break;
					}
				}
				catch (Exception e)
				{
					Console.Out.WriteLine("! " + e.Message);
				}
				Console.Out.Flush();
			}
			if (!scene.Ended())
			{
				scene.AwaitTermination();
			}
			if (scene.Ended())
			{
				Console.Out.WriteLine("[the game has ended]");
			}
			scene.Quit();
			return 0;
		}
	}
}
