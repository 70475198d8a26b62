// Stand-in for the Unity engine: only the members that the platform calls.
using System;
using System.Collections;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		/// <summary>
		/// Runs the whole routine before returning; Unity returns at once and resumes it on later
		/// frames.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			while (routine.MoveNext ())
				Thread.Sleep (16);
		}
	}

	public static class Application
	{
		public static string streamingAssetsPath = "StreamingAssets";
		public static bool isWebPlayer;

		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void ExternalEval (string script)
		{
			Console.WriteLine ("ExternalEval " + script);
		}
	}

	public class WWW
	{
		private static HttpClient client = new HttpClient ();
		public volatile bool isDone;
		public string error;
		public string text;

		public WWW (string url)
		{
			this.Get (url);
		}

		private async void Get (string url)
		{
			try {
				this.text = await WWW.client.GetStringAsync (url);
			} catch (Exception e) {
				this.error = e.Message;
			}
			this.isDone = true;
		}

		public static string EscapeURL (string s)
		{
			return System.Net.WebUtility.UrlEncode (s);
		}
	}
}
