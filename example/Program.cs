// The engine's part: builds the menu scene in code, as a scene file would hold it, then runs a frame
// for each line of standard input and prints the GUITextures shown after it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Every GUITexture made by Texture is kept here in creation order; Frame prints from it, the
	/// tests look sizes up in it, and BuildMenu clears it first.
	/// </summary>
	public static List<GUITexture> textures = new List<GUITexture> ();

	public static void Main (string[] args)
	{
		// Both sizes come from the arguments only when exactly two are given; otherwise the screen
		// is 1920x1080.
		Screen.width = args.Length == 2 ? int.Parse (args[0]) : 1920;
		Screen.height = args.Length == 2 ? int.Parse (args[1]) : 1080;
		BuildMenu ();
		// One frame before any input runs Awake, OnEnable, Start and a first Update, so the first
		// printed line is the opening menu.
		Frame ();
		for (string line; !Application.hasQuit && (line = Console.ReadLine ()) != null;)
		{
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 3 && words[0] == "touch")
			{
				// Host.Frame empties Input after each frame, so this touch lasts only the frame
				// run below.
				Input.touches = new[] { new Touch { position = new Vector2 (float.Parse (words[1]), float.Parse (words[2])), phase = TouchPhase.Began } };
			}
			else if (words.Length == 1 && words[0] == "escape")
			{
				Input.keyUp = KeyCode.Escape;
			}
			else if (words.Length == 3 && words[0] == "call" && GameObject.Find (words[1]) != null)
			{
				MonoBehaviour script = GameObject.Find (words[1]).GetComponent<MonoBehaviour> ();
				// Only a public instance method on the object's first MonoBehaviour is tried; a
				// missing or void method prints nothing, but a frame still runs.
				object result = script.GetType ().GetMethod (words[2], BindingFlags.Instance | BindingFlags.Public)?.Invoke (script, null);
				if (result != null)
				{
					Console.WriteLine (words[2] + ": " + result);
				}
			}
			else if (words.Length > 0)
			{
				// An unknown command skips the frame; an empty line falls through and runs one
				// frame with no input, which lets work queued for the next frame finish.
				Console.WriteLine ("? touch X Y | escape | call OBJECT METHOD | empty line");
				continue;
			}
			Frame ();
		}
	}

	static void Frame ()
	{
		Host.Frame ();
		List<string> shown = new List<string> ();
		foreach (GUITexture texture in textures)
		{
			if (texture.gameObject.activeInHierarchy)
			{
				Rect rect = texture.GetScreenRect ();
				// Play's viewport position (0.4, 0.6) on 1920x1080 gives 768 + inset x, 648 +
				// inset y; the size is the inset the scripts set.
				shown.Add ($"{texture.gameObject.name} {rect.x:0},{rect.y:0} {rect.width:0}x{rect.height:0}{(texture.color == Color.green ? " green" : "")}");
			}
		}
		Console.WriteLine ("shown: " + string.Join ("; ", shown));
	}

	/// <summary>The menu scene, with the scripts' fields wired as the Inspector would.</summary>
	public static void BuildMenu ()
	{
		textures.Clear ();
		MainMenuController menu = new GameObject ("MainMenu").AddComponent<MainMenuController> ();
		menu.background = Texture ("Background", 0, 0, null);
		menu.mainMenuGUI = Texture ("MainMenuGUI", 0.05f, 0.1f, null);
		menu.play = Texture ("Play", 0.4f, 0.6f, null);
		menu.rate = Texture ("Rate", 0.4f, 0.4f, null);
		menu.moreGames = Texture ("MoreGames", 0.4f, 0.2f, null);
		menu.backButton = Texture ("BackButton", 0.9f, 0.85f, null);
		menu.levels = new GameObject ("Levels");
		for (int level = 1; level <= 12; level++)
		{
			// Four buttons to a row, three rows: for level 6, (6-1)%4 = 1 gives x = 0.72, and
			// (6-1)/4 = 1 gives y = 0.4.
			GUITexture button = Texture (level.ToString (), 0.65f + (level - 1) % 4 * 0.07f, 0.6f - (level - 1) / 4 * 0.2f, menu.levels.transform);
			button.gameObject.AddComponent<ResizeLevelScreens> ();
			GUIText label = new GameObject ("Label").AddComponent<GUIText> ();
			label.transform.parent = button.transform;
			label.text = level.ToString ();
			label.pixelOffset = new Vector2 (level < 10 ? 10 : 6, 0);
		}
		new GameObject ("Ads").AddComponent<AllAdsIntegrations> ();
		AddObjectAsChild cleanup = new GameObject ("Cleanup").AddComponent<AddObjectAsChild> ();
		// With start set, the cleanup test expects the named objects hidden after the first frame,
		// so the menu opens without the level grid or the back button.
		cleanup.start = true;
		cleanup.ObjectsToDisable = new[] { "Levels", "BackButton" };
		cleanup.ObjectsToDestroy = new string[0];
	}

	static GUITexture Texture (string name, float x, float y, Transform parent)
	{
		GUITexture texture = new GameObject (name).AddComponent<GUITexture> ();
		texture.transform.position = new Vector3 (x, y, 0);
		// Level buttons are parented under Levels, so hiding Levels hides them through
		// activeInHierarchy.
		texture.transform.parent = parent;
		textures.Add (texture);
		return texture;
	}
}
