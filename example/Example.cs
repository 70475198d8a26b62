// The engine's and the game's part: the portal stand-in, the platform, typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Platform;

// Starts the in-memory portal, then reads console lines, calls the platform method named by each
// line's first word and prints each notification as its name and key=value pairs.
Portal.Start ("http://localhost:8080/");
QCPlatform platform = new QCPlatform ();
platform.Notified += (name, map) => Console.WriteLine (name + " " + string.Join ("&", map.Select (pair => pair.Key + "=" + pair.Value)));
platform.Init ();
string line;
while ((line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ');
	// A fourth word is split into '&'-joined pairs; without one, the map is empty.
	IDictionary<string, string> extra = AbstractPlatform.ToDictionary (words.Length > 3 ? words [3] : "");
	if (words [0] == "auth")
		platform.Auth (words [1], words [2], extra);
	else if (words [0] == "register")
		platform.Register (words [1], words [2], extra);
	else if (words [0] == "bbs")
		platform.ShowBBS ();
	else if (words [0] == "homepage")
		platform.ShowHomepage ();
	else if (words [0] == "buy")
		platform.NativeBuyIAP (words [1]);
}
