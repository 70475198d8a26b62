/*
 * Implements a platform adapter that reads key/value settings from qcplatform.ini in the
 * streaming-assets folder and reports platform results through the Notify callbacks. Init must run
 * first, because every other member reads the config it loads. Auth accepts any credentials
 * locally. Registration sends an HTTP request built from a URL template. The BBS, homepage and
 * recharge calls open configured pages in a browser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Platform
{
	public class QCPlatform : NativePlatform
	{
		private Dictionary<string, string> config;

		public override void Init ()
		{
			this.config = AbstractPlatform.ReadNormalConfig (Path.Combine (UnityEngine.Application.streamingAssetsPath, "qcplatform.ini"));
			
			// The built settings map is passed to NotifySetting once loading is done.
			IDictionary<string,string> setting = this.BuildSettingMap (true, true, true, true, true);

			this.NotifySetting (setting);
		}

		public override void Auth (string account, string pwd, IDictionary<string, string> extra)
		{
			// Dictionary.Add throws ArgumentException if extra already holds "account", "password"
			// or "status".
			Dictionary<string, string> resultMap = new Dictionary<string, string> (extra);
			resultMap.Add ("account", account);
			resultMap.Add ("password", pwd);
			resultMap.Add ("status", "0");

			this.NotifyAuthResult (resultMap);
		}

		public override void Register (string account, string pwd, IDictionary<string, string> extra)
		{

			base.StartCoroutine (this._register (account, pwd, extra));
		}

		private IEnumerator _register (string account, string pwd, IDictionary<string, string> extra)
		{
			Dictionary<string, string> resultMap = new Dictionary<string, string> (extra);
			resultMap.Add ("account", account);
			resultMap.Add ("password", pwd);
			// Status codes: "-1" means RegisterURL is missing or the request failed, "1" means the
			// server reported failure, and "0" means success.
			resultMap.Add ("status", "-1");

			string source = extra.ContainsKey ("source") ? extra ["source"] : "qc";
			string ina = extra.ContainsKey ("ina") ? extra ["ina"] : "";

			if (this.config.ContainsKey ("RegisterURL")) {
				// The RegisterURL template takes escaped values in order: {0} account, {1}
				// password, {2} source, {3} ina.
				string url = string.Format (config ["RegisterURL"], UnityEngine.WWW.EscapeURL (account), UnityEngine.WWW.EscapeURL (pwd), UnityEngine.WWW.EscapeURL (source), UnityEngine.WWW.EscapeURL (ina));

				UnityEngine.WWW www = new UnityEngine.WWW (url);

				// Yielding null waits one frame per check until the download finishes.
				while (!www.isDone)
					yield return null;

				if (string.IsNullOrEmpty (www.error)) {
					IDictionary<string, string> nativeResult = AbstractPlatform.ToDictionary (www.text.Trim ());

					// A reply with no "result" key counts as failure, and any value other than
					// "fail" counts as success.
					if (!nativeResult.ContainsKey ("result") || nativeResult ["result"].Equals ("fail")) {
						resultMap ["status"] = "1";

						if (nativeResult.ContainsKey ("msg"))
							resultMap.Add ("message", nativeResult ["msg"]);
					}
					else
						resultMap ["status"] = "0";
				}

				this.NotifyRegisterResult (resultMap);
				// Stops here so the notification below does not fire a second time.
				yield break;
			}
			
			this.NotifyRegisterResult (resultMap);
		}

		public override void ShowBBS ()
		{
			if (!this.config.ContainsKey ("BBSURL"))
				return;

			if (UnityEngine.Application.isWebPlayer)
				UnityEngine.Application.ExternalEval (string.Format ("window.open('{0}')", this.config ["BBSURL"]));
			else
				UnityEngine.Application.OpenURL (this.config ["BBSURL"]);
		}

		public override void ShowHomepage ()
		{
			if (!config.ContainsKey ("HomepageURL"))
				return;

			if (UnityEngine.Application.isWebPlayer)
				UnityEngine.Application.ExternalEval (string.Format ("window.open('{0}')", this.config ["HomepageURL"]));
			else
				UnityEngine.Application.OpenURL (this.config ["HomepageURL"]);
		}

		public void NativeBuyIAP (string args)
		{
			if (!config.ContainsKey ("RechargeURL")) {
				// The failure map starts from the caller's args and adds status "-1" and a fixed
				// message.
				IDictionary<string, string> failMap = AbstractPlatform.ToDictionary (args);
				failMap.Add ("status", "-1");
				failMap.Add ("message", "支付未开放");
				this.NotifyBuyIAPResult (failMap);
				return;
			}

			Dictionary<string, string> argsMap = AbstractPlatform.ToDictionary (args);
			// RechargeURL takes {0} serverID and {1} account, and the indexer throws
			// KeyNotFoundException if either key is absent from args.
			String url = string.Format (this.config ["RechargeURL"], UnityEngine.WWW.EscapeURL (argsMap ["serverID"]), UnityEngine.WWW.EscapeURL (argsMap ["account"]));

			// In the web player the page opens through JavaScript window.open, and elsewhere
			// through OpenURL.
			if (UnityEngine.Application.isWebPlayer)
				UnityEngine.Application.ExternalEval (string.Format ("window.open('{0}')", url));
			else
				UnityEngine.Application.OpenURL (url);
		}

	}
}
