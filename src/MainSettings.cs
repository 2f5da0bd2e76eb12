using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Versions, device id, analytics, the game server's address and the seat translators between
/// Photon actor numbers and local seats.
/// </summary>
public static class MainSettings {
	public const string gameVersionCode = "1.0";
	public const string bundleVersionCode = "1";

	/// <summary>
	/// The game's HTTP server; the environment variable SPADES_API_URL points it elsewhere.
	/// </summary>
	public static string apiUrl = Environment.GetEnvironmentVariable("SPADES_API_URL") ?? "http://127.0.0.1:8787/";

	public static readonly GoogleAnalyticsV4 GA = new GoogleAnalyticsV4();

	public static int cacheSliceIndex;

	public static string UUID {
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	/// <summary>
	/// Seat s seen from the player me: ((s - me - 1) mod 4) + 1, so me itself is seat 4.
	/// </summary>
	public static int IndexTranslator(int s, int me) {
		return ((s - me - 1) % 4 + 4) % 4 + 1;
	}

	public static int AltIndexTranslator(int x, int me) {
		return (x + me) % 4;
	}

	public static int NewIndexTranslator(int x, int me) {
		return ((x - me) % 4 + 4) % 4;
	}

	public static void SaveTextureToFile(Texture2D texture, string name) {
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name + ".png"), texture.EncodeToPNG());
	}

	public static Sprite LoadTextureFromFile(string name, Sprite defaultSprite) {
		string path = Path.Combine(Application.persistentDataPath, name + ".png");
		if(!File.Exists(path))
			return defaultSprite;

		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(path));
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}
}
