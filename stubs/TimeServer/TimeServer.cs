// Replacement for the public web clock that wwwTime asks (wwp.greenwichmeantime.com), which this machine cannot reach:
// an HTTP server on 127.0.0.1 that answers every request with the current time in its Date header.
// Start: dotnet run --project stubs/TimeServer [port]   (port 8080 unless given)
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer
{
	public static void Main(string[] args)
	{
		TcpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("time server on " + listener.LocalEndpoint);
		Task.Delay(-1).Wait();
	}

	// port 0 takes a free port; the listener's LocalEndpoint tells which
	public static TcpListener Start(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Answer(client));
			}
		});
		return listener;
	}

	static void Answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			byte[] buffer = new byte[4096];
			StringBuilder request = new StringBuilder();
			while (!request.ToString().Contains("\r\n\r\n"))
			{
				int n = stream.Read(buffer, 0, buffer.Length);
				if (n == 0) return;
				request.Append(Encoding.ASCII.GetString(buffer, 0, n));
			}
			string now = DateTime.UtcNow.ToString("r");
			byte[] body = Encoding.ASCII.GetBytes(now);
			string head = "HTTP/1.1 200 OK\r\nDate: " + now + "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(body);
		}
	}
}
