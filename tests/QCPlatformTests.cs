using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Platform;
using UnityEngine;
using Xunit;

public class QCPlatformTests
{
	private const string Ini = "[qc]\nBBSURL=http://b/?a=1&b=2\n HomepageURL = http://h/\nRechargeURL=http://r/?s={0}&a={1}\n";
	private List<string> notes = new List<string> ();
	private StringWriter output = new StringWriter ();

	private QCPlatform Start (string ini)
	{
		Application.streamingAssetsPath = Directory.CreateTempSubdirectory ().FullName;
		File.WriteAllText (Path.Combine (Application.streamingAssetsPath, "qcplatform.ini"), ini);
		Console.SetOut (this.output);
		QCPlatform platform = new QCPlatform ();
		platform.Notified += (name, map) => this.notes.Add (name + " " + string.Join ("&", map.Select (pair => pair.Key + "=" + pair.Value)));
		platform.Init ();
		return platform;
	}

	[Fact]
	public void JobsNotifyAndOpenTheConfiguredUrls ()
	{
		QCPlatform platform = this.Start (Ini);
		platform.Auth ("al", "pw", new Dictionary<string, string> { { "ina", "x" } });
		platform.ShowBBS ();
		platform.ShowHomepage ();
		platform.NativeBuyIAP ("serverID=3 1&account=b@c");
		Assert.Equal (new[] { "Setting auth=1&register=1&bbs=1&homepage=1&buyIAP=1", "AuthResult ina=x&account=al&password=pw&status=0" }, this.notes);
		Assert.Equal ("OpenURL http://b/?a=1&b=2\nOpenURL http://h/\nOpenURL http://r/?s=3+1&a=b%40c\n", this.output.ToString ());
	}

	[Fact]
	public void WebPlayerEvalsAndMissingUrlsOpenNothing ()
	{
		Application.isWebPlayer = true;
		QCPlatform platform = this.Start (Ini);
		platform.ShowBBS ();
		platform.ShowHomepage ();
		platform.NativeBuyIAP ("serverID=3&account=b");
		Application.isWebPlayer = false;
		platform = this.Start ("");
		platform.ShowBBS ();
		platform.ShowHomepage ();
		platform.NativeBuyIAP ("serverID=3&account=b");
		Assert.Equal ("ExternalEval window.open('http://b/?a=1&b=2')\nExternalEval window.open('http://h/')\nExternalEval window.open('http://r/?s=3&a=b')\n", this.output.ToString ());
		Assert.Equal ("BuyIAPResult serverID=3&account=b&status=-1&message=支付未开放", this.notes.Last ());
	}
}
