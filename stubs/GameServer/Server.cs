// Stands in for the game's server: the HTTP side. A plain HTTP/1.1 listener on 127.0.0.1 that takes
// both normal request targets ("/a/b/script.php") and proxy-style absolute ones
// ("http://host/a/b/script.php", as WebRequest sends through WebRequest.DefaultWebProxy), reads the
// form (query string, url-encoded or multipart body) and hands it to Scripts by the script's file name.
// Every reply carries a Date header (GameManager reads "date"); one request per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		private readonly TcpListener listener;
		private readonly Thread acceptThread;
		private readonly Scripts scripts;
		private volatile bool stopping;

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		/// <summary>Messages the game sent (writeMessageOnFile.php, sendMailFromMembers.php), oldest first.</summary>
		public IReadOnlyList<StoredMessage> Messages { get { return scripts.GetMessages(); } }

		private Server(int port, Scripts scripts)
		{
			this.scripts = scripts;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			acceptThread = new Thread(AcceptLoop);
			acceptThread.IsBackground = true;
			acceptThread.Name = "GameServer";
			acceptThread.Start();
		}

		/// <summary>Starts on the port (0 picks a free one) with settings.json beside the program.</summary>
		public static Server Start(int port)
		{
			return Start(port, null);
		}

		/// <summary>Starts on the port with the given settings file (null: settings.json beside the program).
		/// The secret is GAME_SECRET_KEY, or Scripts.DefaultSecretKey when it is unset.</summary>
		public static Server Start(int port, string settingsFile)
		{
			if (string.IsNullOrEmpty(settingsFile))
			{
				settingsFile = Path.Combine(AppContext.BaseDirectory, "settings.json");
			}
			string secret = Environment.GetEnvironmentVariable("GAME_SECRET_KEY");
			if (string.IsNullOrEmpty(secret))
			{
				secret = Scripts.DefaultSecretKey;
			}
			return new Server(port, new Scripts(Settings.Load(settingsFile), secret));
		}

		public void Stop()
		{
			if (stopping)
			{
				return;
			}
			stopping = true;
			listener.Stop();
			acceptThread.Join(2000);
		}

		public void Dispose()
		{
			Stop();
		}

		private void AcceptLoop()
		{
			while (!stopping)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					client.ReceiveTimeout = 15000;
					client.SendTimeout = 15000;
					NetworkStream stream = client.GetStream();
					Reply reply;
					try
					{
						reply = Answer(stream);
					}
					catch (Exception e)
					{
						Console.WriteLine("[GameServer] " + e.Message);
						reply = new Reply(500, "Error : 1000");
					}
					if (reply != null)
					{
						Write(stream, reply);
					}
				}
				catch (IOException)
				{
				}
				catch (SocketException)
				{
				}
			}
		}

		private Reply Answer(NetworkStream stream)
		{
			string head = ReadHead(stream);
			if (head == null)
			{
				return null;
			}
			string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
			string[] requestLine = lines[0].Split(' ');
			if (requestLine.Length < 2)
			{
				return new Reply(400, "Error : 1000");
			}
			string method = requestLine[0].ToUpperInvariant();
			string target = requestLine[1];

			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (int i = 1; i < lines.Length; i++)
			{
				int colon = lines[i].IndexOf(':');
				if (colon > 0)
				{
					headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
				}
			}

			string expect;
			if (headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
			{
				byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
				stream.Write(cont, 0, cont.Length);
			}
			byte[] body = ReadBody(stream, headers);

			// "http://host/path?query" (proxy form) or "/path?query".
			string path = target;
			int scheme = path.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0)
			{
				int slash = path.IndexOf('/', scheme + 3);
				path = slash >= 0 ? path.Substring(slash) : "/";
			}
			string query = string.Empty;
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				query = path.Substring(q + 1);
				path = path.Substring(0, q);
			}
			string script = WebUtility.UrlDecode(path.Substring(path.LastIndexOf('/') + 1));

			Dictionary<string, string> form = new Dictionary<string, string>(StringComparer.Ordinal);
			ReadUrlEncoded(query, form);
			string contentType;
			headers.TryGetValue("Content-Type", out contentType);
			if (body.Length > 0)
			{
				if (contentType != null && contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				{
					ReadMultipart(body, contentType, form);
				}
				else
				{
					ReadUrlEncoded(Encoding.UTF8.GetString(body), form);
				}
			}

			Reply reply = scripts.Handle(script, form);
			Console.WriteLine("[GameServer] " + method + " " + path + " -> " + reply.Status);
			return reply;
		}

		private static string ReadHead(Stream stream)
		{
			List<byte> bytes = new List<byte>();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				bytes.Add((byte)b);
				int n = bytes.Count;
				if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
				{
					return Encoding.UTF8.GetString(bytes.ToArray(), 0, n - 4);
				}
				if (n > 65536)
				{
					return null;
				}
			}
			return null;
		}

		private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
		{
			string value;
			if (headers.TryGetValue("Transfer-Encoding", out value) && value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				MemoryStream all = new MemoryStream();
				while (true)
				{
					string sizeLine = ReadLine(stream);
					int semi = sizeLine.IndexOf(';');
					if (semi >= 0)
					{
						sizeLine = sizeLine.Substring(0, semi);
					}
					int size = Convert.ToInt32(sizeLine.Trim(), 16);
					if (size == 0)
					{
						while (ReadLine(stream).Length > 0)
						{
						}
						return all.ToArray();
					}
					byte[] chunk = ReadExactly(stream, size);
					all.Write(chunk, 0, chunk.Length);
					ReadLine(stream);
				}
			}
			if (headers.TryGetValue("Content-Length", out value))
			{
				return ReadExactly(stream, int.Parse(value.Trim()));
			}
			return new byte[0];
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n')
			{
				if (b != '\r')
				{
					sb.Append((char)b);
				}
			}
			return sb.ToString();
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] data = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(data, read, count - read);
				if (n <= 0)
				{
					throw new IOException("connection closed before the body ended");
				}
				read += n;
			}
			return data;
		}

		private static void ReadUrlEncoded(string text, Dictionary<string, string> form)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
				string value = eq >= 0 ? WebUtility.UrlDecode(pair.Substring(eq + 1)) : string.Empty;
				form[name] = value;
			}
		}

		private static void ReadMultipart(byte[] body, string contentType, Dictionary<string, string> form)
		{
			int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at < 0)
			{
				return;
			}
			string boundary = contentType.Substring(at + 9).Trim().Trim('"');
			int semi = boundary.IndexOf(';');
			if (semi >= 0)
			{
				boundary = boundary.Substring(0, semi);
			}
			string text = Encoding.UTF8.GetString(body);
			foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
			{
				int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0)
				{
					continue;
				}
				string partHead = part.Substring(0, split);
				string value = part.Substring(split + 4);
				if (value.EndsWith("\r\n", StringComparison.Ordinal))
				{
					value = value.Substring(0, value.Length - 2);
				}
				// name="field" or name=field
				int nameAt = partHead.IndexOf(" name=", StringComparison.OrdinalIgnoreCase);
				if (nameAt < 0)
				{
					continue;
				}
				string name = partHead.Substring(nameAt + 6);
				int nameEnd = name.IndexOfAny(new[] { ';', '\r', '\n' });
				if (nameEnd >= 0)
				{
					name = name.Substring(0, nameEnd);
				}
				form[name.Trim().Trim('"')] = value;
			}
		}

		private static void Write(Stream stream, Reply reply)
		{
			byte[] body = Encoding.UTF8.GetBytes(reply.Body);
			string head = "HTTP/1.1 " + reply.Status + " " + Reason(reply.Status) + "\r\n"
				+ "Date: " + DateTime.UtcNow.ToString("r") + "\r\n"
				+ "Content-Type: " + reply.ContentType + "\r\n"
				+ "Content-Length: " + body.Length + "\r\n"
				+ "Connection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			stream.Write(body, 0, body.Length);
			stream.Flush();
		}

		private static string Reason(int status)
		{
			switch (status)
			{
				case 200: return "OK";
				case 400: return "Bad Request";
				case 403: return "Forbidden";
				case 404: return "Not Found";
				default: return "Internal Server Error";
			}
		}
	}

	/// <summary>One HTTP reply: status, text body, content type.</summary>
	public sealed class Reply
	{
		public int Status;
		public string Body;
		public string ContentType = "text/plain; charset=utf-8";

		public Reply(int status, string body)
		{
			Status = status;
			Body = body;
		}

		public Reply(string body) : this(200, body)
		{
		}
	}
}
