/*
 * Runs the game as a command-line program. It reads the arguments, builds the world, sends the
 * game's log to a printer that folds repeated lines, and optionally collects mixed audio. It then
 * starts the first scene and feeds each input line to Session, printing a status report after
 * every accepted command. The printer and Report share _last and _repeats, so a report always ends
 * the current run of repeats first. When input runs out, any collected samples are written as a
 * WAV file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game from scene_start (or the demo scene) at 60 frames a game second, on commands read
/// from standard input, one a line; '#' starts a comment.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		string wav = null;
		bool demo = false;
		for (int i = 0; i < args.Length; i++) {
			// "--wav" takes the next argument as the file; a trailing "--wav" with nothing after
			// it fails both tests and ends in the usage error.
			if (args[i] == "--wav" && i + 1 < args.Length) wav = args[++i];
			else if (args[i] == "demo") demo = true;
			else {
				Console.Error.WriteLine("usage: Example [demo] [--wav FILE] < input.txt");
				// Exit code 2 marks bad arguments; a normal run returns 0.
				return 2;
			}
		}

		World.Register(Path.Combine(Environment.CurrentDirectory, "data"));
		Host.Output += Print;
		List<short> samples = new List<short>();
		// Each mixed value is clamped to [-1, 1] and scaled to 16 bits, e.g. 0.5 * 32767 =
		// 16383.5, which the cast truncates to 16383.
		if (wav != null)
			Host.AudioOut += mix => { foreach (float s in mix) samples.Add((short)(Mathf.Clamp(s, -1f, 1f) * short.MaxValue)); };

		Session.Start(demo ? World.DEMO : SceneUtility.GetIndex(Scenes.scene_start));
		Report();
		string line;
		while ((line = Console.ReadLine()) != null) {
			int comment = line.IndexOf('#');
			// Everything from '#' on is dropped, so "wait 1 # pause" runs "wait 1".
			if (comment >= 0) line = line.Substring(0, comment);
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			// The untrimmed line goes to Execute, which splits on whitespace itself; a rejected
			// line skips the report.
			if (!Session.Execute(line)) {
				Console.WriteLine("? not a command: " + line.Trim() + " (wait S, move X Y S, voice X Y S, press, key NAME, click LABEL)");
				continue;
			}
			Report();
		}

		if (wav != null) WriteWav(wav, samples);
		return 0;
	}

	/// <summary>
	/// The line last printed, and how many identical lines have arrived since then.
	/// </summary>
	static string _last;
	static int _repeats;

	/// <summary>The game's log as it comes, a run of the same line shown once with its count.</summary>
	static void Print(string line) {
		if (line == _last) {
			_repeats++;
			return;
		}
		Flush();
		Console.WriteLine(line);
		_last = line;
	}

	static void Flush() {
		if (_repeats > 0) Console.WriteLine("  (repeated " + _repeats + " more times)");
		// Clearing _last means the same line printed again after a report is shown in full instead
		// of being counted.
		_last = null;
		_repeats = 0;
	}

	static void Report() {
		Flush();
		Console.WriteLine(Session.Status());
		foreach (string view in Session.View()) Console.WriteLine(view);
	}

	/// <summary>16-bit PCM, stereo, 48000 Hz.</summary>
	static void WriteWav(string path, List<short> samples) {
		using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
			int bytes = samples.Count * 2;
			writer.Write("RIFF".ToCharArray());
			// RIFF size is the 36 header bytes after this field ("WAVE", the 24-byte fmt chunk,
			// the 8-byte data header) plus the sample bytes.
			writer.Write(36 + bytes);
			writer.Write("WAVEfmt ".ToCharArray());
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)2);
			writer.Write(Host.SAMPLE_RATE);
			// Byte rate is sample rate × 2 channels × 2 bytes; the next field, block align 4, is
			// one stereo frame.
			writer.Write(Host.SAMPLE_RATE * 4);
			writer.Write((short)4);
			writer.Write((short)16);
			writer.Write("data".ToCharArray());
			writer.Write(bytes);
			foreach (short sample in samples) writer.Write(sample);
		}
	}
}
