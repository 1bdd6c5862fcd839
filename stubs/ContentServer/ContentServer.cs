// Stand-in for the game's content hosts: serves root/<host>/<path> on 127.0.0.1, for requests sent straight or through http_proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class ContentServer
{
	private TcpListener _listener;
	private string _root;
	public int port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }}

	public static ContentServer Start(string root, int port)
	{
		ContentServer server = new ContentServer { _root = Path.GetFullPath(root), _listener = new TcpListener(IPAddress.Loopback, port) };
		server._listener.Start();
		Task.Run(server.Accept);
		return server;
	}

	public void Stop()
	{
		_listener.Stop();
	}

	private async Task Accept()
	{
		// Ends when Stop closes the listener
		while (true) _ = Answer(await _listener.AcceptTcpClientAsync());
	}

	private async Task Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (await reader.ReadLineAsync()).Split(' ');
			string host = null, line;
			while ((line = await reader.ReadLineAsync()) != "")
				if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
			// A proxy request names the whole URL, a plain one only the path
			Uri uri = new Uri(request[1].StartsWith("http://") ? request[1] : "http://" + host + request[1]);
			string file = Path.GetFullPath(Path.Combine(_root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
			bool found = file.StartsWith(_root + Path.DirectorySeparatorChar) && File.Exists(file);
			byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not found");
			Console.WriteLine(request[0] + " " + uri + " " + (found ? 200 : 404));
			byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: " + (file.EndsWith(".json") ? "application/json" : "text/plain") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			await stream.WriteAsync(head);
			await stream.WriteAsync(body);
		}
	}
}
