using UnityEngine;

/// <summary>
/// One shared instance that the scripts ask for the game's saved state.
/// </summary>
public class Communicator {
	private static Communicator instance;
	public SaveGame saveGame = new SaveGame ();

	public static Communicator GetInstance ()
	{
		if (instance == null)
		{
			instance = new Communicator ();
		}
		return instance;
	}

	public class SaveGame {
		// Only the game's purchase code sets this pref, the same one AllAdsIntegrations reads.
		public bool isInappDone
		{
			get { return PlayerPrefs.GetInt ("isInappDone", 0) == 1; }
		}
	}
}
