/*
 * Defines the platform contract: subclasses implement Init and the account, BBS and homepage
 * operations, and report outcomes through protected Notify methods, each raising the single
 * Notified event with a fixed name and a string map. Static helpers parse key=value pairs from a
 * config file's lines or from an '&'-joined string, and BuildSettingMap encodes five feature flags
 * as "1" or "0".
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Platform
{
	public abstract class AbstractPlatform : UnityEngine.MonoBehaviour
	{
		// Each result, named as its Notify method less "Notify".
		public event Action<string, IDictionary<string, string>> Notified;

		public abstract void Init ();

		public abstract void Auth (string account, string pwd, IDictionary<string, string> extra);

		public abstract void Register (string account, string pwd, IDictionary<string, string> extra);

		public abstract void ShowBBS ();

		public abstract void ShowHomepage ();

		public static Dictionary<string, string> ReadNormalConfig (string path)
		{
			// Each line is one pair; a missing file makes File.ReadAllLines throw rather than give
			// an empty map.
			return AbstractPlatform.ParsePairs (File.ReadAllLines (path));
		}

		public static Dictionary<string, string> ToDictionary (string text)
		{
			return AbstractPlatform.ParsePairs (text.Split ('&'));
		}

		// A pair splits at its first '='; one without '=' is skipped.
		private static Dictionary<string, string> ParsePairs (string[] pairs)
		{
			Dictionary<string, string> map = new Dictionary<string, string> ();
			foreach (string pair in pairs) {
				int index = pair.IndexOf ('=');
				if (index >= 0)
					map [pair.Substring (0, index).Trim ()] = pair.Substring (index + 1).Trim ();
			}
			return map;
		}

		protected IDictionary<string, string> BuildSettingMap (bool auth, bool register, bool bbs, bool homepage, bool buyIAP)
		{
			return new Dictionary<string, string> {
				{ "auth", auth ? "1" : "0" },
				{ "register", register ? "1" : "0" },
				{ "bbs", bbs ? "1" : "0" },
				{ "homepage", homepage ? "1" : "0" },
				{ "buyIAP", buyIAP ? "1" : "0" }
			};
		}

		protected void NotifySetting (IDictionary<string, string> setting)
		{
			// With no subscriber the notification is dropped.
			this.Notified?.Invoke ("Setting", setting);
		}

		protected void NotifyAuthResult (IDictionary<string, string> result)
		{
			this.Notified?.Invoke ("AuthResult", result);
		}

		protected void NotifyRegisterResult (IDictionary<string, string> result)
		{
			this.Notified?.Invoke ("RegisterResult", result);
		}

		protected void NotifyBuyIAPResult (IDictionary<string, string> result)
		{
			this.Notified?.Invoke ("BuyIAPResult", result);
		}
	}
}
