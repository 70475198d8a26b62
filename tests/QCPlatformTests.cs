/*
 * Checks QCPlatform through console output: each test writes an ini into a fresh temporary folder
 * and makes calls. It then compares the whole captured output with one expected transcript of
 * notifications and the stub's OpenURL and ExternalEval lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Platform;
using UnityEngine;
using Xunit;

public class QCPlatformTests
{
	private const string Ini = "[qc]\nBBSURL=http://b/\n HomepageURL = http://h/\nRechargeURL=http://r/?s={0}&a={1}\nRegisterURL=http://localhost:8091/?account={0}";
	private Dictionary<string, string> extra = new Dictionary<string, string> { { "ina", "x" } };
	private StringWriter output = new StringWriter ();

	private QCPlatform Start (string ini)
	{
		Application.streamingAssetsPath = Directory.CreateTempSubdirectory ().FullName;
		File.WriteAllText (Path.Combine (Application.streamingAssetsPath, "qcplatform.ini"), ini);
		Console.SetOut (this.output);
		QCPlatform platform = new QCPlatform ();
		platform.Init ();
		// Subscribed after Init, so that Init's Setting notification goes unprinted; the first
		// test calls Init again to see it.
		platform.Notified += (name, map) => Console.WriteLine (name + " " + string.Join ("&", map.Select (pair => pair.Key + "=" + pair.Value)));
		return platform;
	}

	[Fact]
	public void JobsNotifyAndOpenTheConfiguredUrls ()
	{
		QCPlatform platform = this.Start (Ini);
		platform.Init ();
		platform.Auth ("al", "pw", this.extra);
		platform.ShowBBS ();
		platform.ShowHomepage ();
		// The expected URL has the values encoded as WebUtility.UrlEncode does: the space becomes
		// '+' and '@' becomes %40.
		platform.NativeBuyIAP ("serverID=3 1&account=b@c");
		Assert.Equal ("Setting auth=1&register=1&bbs=1&homepage=1&buyIAP=1\nAuthResult ina=x&account=al&password=pw&status=0\nOpenURL http://b/\nOpenURL http://h/\nOpenURL http://r/?s=3+1&a=b%40c\n", this.output.ToString ());
	}

	[Fact]
	public void RegisterTakesEachAccountOnce ()
	{
		Portal.Start ("http://localhost:8091/");
		QCPlatform platform = this.Start (Ini);
		platform.Register ("bo", "pw", this.extra);
		// The portal keeps its account set between requests, so the repeat expects status=1 with
		// the portal's msg as message.
		platform.Register ("bo", "pw", this.extra);
		Assert.Equal ("RegisterResult ina=x&account=bo&password=pw&status=0\nRegisterResult ina=x&account=bo&password=pw&status=1&message=account taken\n", this.output.ToString ());
	}

	[Fact]
	public void BranchesOfWebPlayerAndMissingOrFailingUrls ()
	{
		Application.isWebPlayer = true;
		this.Start (Ini).NativeBuyIAP ("serverID=3&account=b");
		Application.isWebPlayer = false;
		// An ini naming only a RegisterURL on port 1 expects the request to fail with status=-1.
		this.Start ("RegisterURL=http://localhost:1/").Register ("bo", "pw", this.extra);
		// An empty ini gives no URLs: BBS and homepage expect no output, buying and registering
		// expect status=-1.
		QCPlatform platform = this.Start ("");
		platform.ShowBBS ();
		platform.ShowHomepage ();
		platform.NativeBuyIAP ("serverID=3&account=b");
		platform.Register ("bo", "pw", this.extra);
		Assert.Equal ("ExternalEval window.open('http://r/?s=3&a=b')\nRegisterResult ina=x&account=bo&password=pw&status=-1\nBuyIAPResult serverID=3&account=b&status=-1&message=支付未开放\nRegisterResult ina=x&account=bo&password=pw&status=-1\n", this.output.ToString ());
	}
}
