/*
 * Maps three fixed keys to English text; any other key throws KeyNotFoundException.
 */
using System.Collections.Generic;

public static class Localization {

	static readonly Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "win", "You win!" },
		{ "lose", "You lose" },
		{ "pause", "Pause" }
	};

	public static string getText (string key) {
		return texts [key];
	}
}
