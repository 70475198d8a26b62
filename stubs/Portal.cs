// Stand-in for the game's account portal: it registers each account once, in memory.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

public static class Portal
{
	public static void Start (string prefix)
	{
		HttpListener listener = new HttpListener ();
		listener.Prefixes.Add (prefix);
		listener.Start ();
		HashSet<string> accounts = new HashSet<string> ();
		new Thread (() => {
			while (true) {
				HttpListenerContext context = listener.GetContext ();
				string reply = accounts.Add (context.Request.QueryString ["account"]) ? "result=ok" : "result=fail&msg=account taken";
				context.Response.Close (Encoding.UTF8.GetBytes (reply), false);
			}
		}) { IsBackground = true }.Start ();
	}
}
