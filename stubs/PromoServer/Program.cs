// Stand-in for the promo-code web service: listens on 127.0.0.1:PORT and answers the game's form POST
// (promocode, deviceToken). Each code given on the command line is accepted once per device. The game
// reaches it unchanged through http_proxy=http://127.0.0.1:PORT, so any request path is taken.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class PromoServer
{
	public static void Main(string[] args)
	{
		var codes = new HashSet<string>(args[1..]);
		var used = new HashSet<string>();
		var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("promo service on 127.0.0.1:" + args[0]);
		while (true)
		{
			using TcpClient client = listener.AcceptTcpClient();
			using NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			int length = 0;
			for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
			var body = new char[length];
			for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
			var form = new Dictionary<string, string>();
			foreach (string pair in new string(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			form.TryGetValue("promocode", out string code);
			form.TryGetValue("deviceToken", out string device);
			string answer;
			if (code == null || !codes.Contains(code)) answer = "{\"errorcode\":\"1\",\"msg\":\"Invalid promo code !\"}";
			else if (!used.Add(code + "\n" + device)) answer = "{\"errorcode\":\"2\",\"msg\":\"Promo code already used !\"}";
			else answer = "{\"errorcode\":\"0\",\"msg\":\"Promo code accepted !\"}";
			Console.WriteLine((code ?? "(none)") + " from " + device + ": " + answer);
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head);
			stream.Write(bytes);
		}
	}
}
