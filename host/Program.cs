// The host: plays the Unity player's part for BubbleGum on the engine stand-in. It builds the boot
// objects and each level's objects (World.cs), runs frames and reads commands, one a line, from a
// script file or standard input.
using System;
using System.IO;
using UnityEngine;

namespace BubbleGumHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string strData = "data", strScript = null;
			for (int i = 0; i < args.Length; ++i)
			{
				if (args[i] == "--data" && i + 1 < args.Length) strData = args[++i];
				else strScript = args[i];
			}
			TextReader kIn = strScript == null ? Console.In : new StreamReader(strScript);
			Player kPlayer = new Player(strData);
			string strLine;
			while (!Host.QuitRequested && (strLine = kIn.ReadLine()) != null)
			{
				if (strLine.Trim().Length == 0 || strLine.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + strLine.Trim());
				kPlayer.Command(strLine);
			}
			kPlayer.Quit();
			return 0;
		}
	}
}
