// The start: it plays the engine's part. It builds the first scene, then reads commands from
// standard input, one a line, until its end or until the game quits:
//   frames N          runs N frames
//   tap X Y           a touch and a mouse click at that point of the screen in the next frame
//   type TEXT         types into the text field that has the focus
//   tilt X Y Z        sets Input.acceleration
//   axis NAME VALUE   sets Input.GetAxis(NAME)
//   key NAME          holds a key; release NAME lets it go
//   screen            prints what the last OnGUI pass drew, a control a line
//   where NAME        prints the named object's world position and Euler angles
using System;
using System.Globalization;
using UnityEngine;

static class start
{
	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static int Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		scenes.register();
		engine_stand_in.player.load_level("startup");
		string line;
		while (!engine_stand_in.player.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 2);
			string arg = w.Length > 1 ? w[1] : string.Empty;
			string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "frames":
					for (int i = int.Parse(arg); i > 0 && !engine_stand_in.player.quit; i--) engine_stand_in.player.run_frame();
					break;
				case "tap": engine_stand_in.screen.tap(number(a[0]), number(a[1])); break;
				case "type": engine_stand_in.screen.type(arg); break;
				case "tilt": Input.acceleration = new Vector3(number(a[0]), number(a[1]), number(a[2])); break;
				case "axis": Input.axes[a[0]] = number(a[1]); break;
				case "key": Input.keys.Add(arg); break;
				case "release": Input.keys.Remove(arg); break;
				case "screen":
					foreach (string control in engine_stand_in.screen.last) Console.WriteLine(control);
					break;
				case "where":
					GameObject go = GameObject.Find(arg);
					Console.WriteLine(go == null ? arg + " not found" : arg + " position " + go.transform.position + " euler " + go.transform.eulerAngles);
					break;
				case "": break;
				default: Console.Error.WriteLine("unknown command: " + line); break;
			}
			Console.Out.Flush();
		}
		return 0;
	}
}
