// Stand-in for Unity Ads (UnityEngine.Monetization). There is no ad server: a placement is ready
// only when a caller marks it so with MarkReady, and showing it uses it up.
using System;
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
	public enum ShowResult { Finished, Skipped, Failed }

	public class MetaData
	{
		internal string category, values = "";

		public MetaData (string category)
		{
			this.category = category;
		}

		public void Set (string key, object value) => values += " " + key + "=" + value;
	}

	public class ShowAdPlacementContent
	{
		internal string placementId;

		public void Show (Action<ShowResult> callback = null)
		{
			Debug.Log ("Unity Ads: show " + placementId);
			Monetization.ready.Remove (placementId);
			// Always reports Finished, at once inside Show; in Unity Ads the callback comes after
			// the ad closes and can be Skipped or Failed.
			callback?.Invoke (ShowResult.Finished);
		}
	}

	public static class Monetization
	{
		internal static HashSet<string> ready = new HashSet<string> ();
		public static bool isInitialized { get; private set; }

		public static void Initialize (string gameId, bool testMode)
		{
			isInitialized = true;
			Debug.Log ("Unity Ads: initialize " + gameId);
		}

		public static void SetMetaData (MetaData metaData) => Debug.Log ("Unity Ads: " + metaData.category + metaData.values);
		public static bool IsReady (string placementId) => ready.Contains (placementId);
		public static ShowAdPlacementContent GetPlacementContent (string placementId) => IsReady (placementId) ? new ShowAdPlacementContent { placementId = placementId } : null;
		public static void MarkReady (string placementId) => ready.Add (placementId);

		internal static void Reset ()
		{
			ready.Clear ();
			isInitialized = false;
		}
	}
}
