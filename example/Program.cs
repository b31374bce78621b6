/*
 * Runs the game from standard input. Main resets the host with the optional first argument,
 * registers the scenes, loads "game" and draws one frame before reading any commands. With piped
 * input, each line runs and then the screen is printed, and frames advance only through "wait".
 * With interactive input, a background thread queues lines, and the main loop drains the queue and
 * then advances one frame every 16 ms. Show prints the screen only when it differs from the last
 * one printed. PlayerPrefs are saved once the loop ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

// The host: loads "game", runs the player loop and turns the lines read from standard input into touches, keys,
// GUI clicks, typed text and collisions: tap / hold / release PATH, key / keyup NAME, click CAPTION, type TEXT,
// crash A B SPEED, wait N. Prints what the scripts print and the screen whenever it changes.
public static class Program
{
	/// <summary>
	/// Maps a path given to "hold" to the finger id that Host.Hold returned, so that "release" can
	/// lift that same finger; holding the same path twice keeps only the newer id.
	/// </summary>
	static readonly Dictionary<string, int> fingers = new Dictionary<string, int>();
	static readonly bool piped = Console.IsInputRedirected;
	/// <summary>
	/// Starts empty, so an empty first screen is not printed at all.
	/// </summary>
	static string shown = string.Empty;

	public static void Main(string[] args)
	{
		Host.Reset(args.Length > 0 ? args[0] : null);
		Scenes.Register();
		Host.Load("game");
		Frame();
		if (piped) {
			string line;
			// Piped mode runs no frames between lines; time passes only through "wait".
			while (!Host.quit && (line = Console.ReadLine()) != null) {
				Run(line);
				Show();
			}
		} else {
			var lines = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
			// IsCompleted turns true only after CompleteAdding and once the queue is empty, so
			// lines already read still run after input closes.
			while (!Host.quit && !lines.IsCompleted) {
				while (!Host.quit && lines.TryTake(out string line)) Run(line);
				Frame();
			}
		}
		PlayerPrefs.Save();
	}

	static void Frame()
	{
		Host.Frame();
		Show();
		if (!piped) Thread.Sleep(16);
	}

	static void Show()
	{
		string screen = Host.Describe();
		if (screen == shown) return;
		shown = screen;
		Console.WriteLine("--- screen ---");
		if (screen != string.Empty) Console.WriteLine(screen);
	}

	static void Run(string line)
	{
		// The split is limited to two parts, so the argument keeps its spaces: "click Start game"
		// gives arg "Start game".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		try {
			switch (words[0]) {
				case "":
					break;
				case "tap":
					Host.Tap(arg);
					break;
				case "hold":
					fingers[arg] = Host.Hold(arg);
					break;
				case "release":
					// A path that was held releases its stored finger; any other path goes to
					// Host.Release by name.
					if (fingers.Remove(arg, out int finger)) Host.Release(finger);
					else Host.Release(arg);
					break;
				case "key":
					Host.Press(Host.Key(arg));
					break;
				case "keyup":
					Host.KeyUp(Host.Key(arg));
					break;
				case "click":
					if (!Host.Click(arg)) Console.WriteLine("no button \"" + arg + "\" was drawn");
					break;
				case "type":
					Host.Type(arg);
					break;
				case "crash":
					string[] crash = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (crash.Length != 3) throw new ArgumentException("crash A B SPEED");
					GameObject a = Host.Find(crash[0]) ?? throw new ArgumentException("no active object " + crash[0]);
					GameObject b = Host.Find(crash[1]) ?? throw new ArgumentException("no active object " + crash[1]);
					// For A at (0,0,0), B at (0,0,40) and speed 20, velocity is (0,0,20). The
					// invariant culture makes "1.5" parse the same on every locale.
					Vector3 velocity = (b.transform.position - a.transform.position).normalized * float.Parse(crash[2], System.Globalization.CultureInfo.InvariantCulture);
					// With no rigidbody on A or on its collider, no velocity is set, but the
					// collision is still reported.
					Rigidbody body = a.rigidbody ?? a.collider?.attachedRigidbody;
					if (body) body.velocity = velocity;
					Host.Collide(a, b, velocity, a.transform.position);
					break;
				case "wait":
					// Runs N frames and stops early on quit; zero or a negative N runs none.
					for (int i = int.Parse(arg); i > 0 && !Host.quit; i--) Frame();
					break;
				default:
					Console.WriteLine("unknown command: " + line.Trim());
					break;
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException) {
			Console.WriteLine(e.Message);
		}
	}
}
