// Runs the content server on 127.0.0.1:[port] (8081 by default) over the www folder beside the program.
using System;
using System.IO;
using System.Threading;

ContentServer server = ContentServer.Start(Path.Combine(AppContext.BaseDirectory, "www"), args.Length > 0 ? int.Parse(args[0]) : 8081);
Console.WriteLine("Content server on http://127.0.0.1:" + server.port + "/");
Thread.Sleep(Timeout.Infinite);
