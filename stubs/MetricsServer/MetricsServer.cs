// Stands in for the game's metrics server, which cannot be had. Listens on 127.0.0.1 on the port it
// is given; does the key exchange that the client's MetricsCrypto expects (its own RSA key, the
// client's public key, a session id, the two 3DES halves XORed); decrypts the encrypted queries
// and answers them encrypted; answers "client_config" with the data it is given, plus the coupons
// a test sets (none by default); answers other queries with an empty object; answers GET requests
// with a blank PNG (banner images). One thread serves the requests in turn. Raw RSA
// (EncryptValue/DecryptValue) needs Mono, like the client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public class MetricsServer : IDisposable
{
	/// <summary>A query as the server read it, decrypted when it came encrypted.</summary>
	public class Query
	{
		public bool Encrypted;
		public Dictionary<string, string> Fields;
	}

	private class Session
	{
		public byte[] ClientExponent, ClientModulus;
		public byte[] ServerIV, ServerKey;
		public byte[] IV, Key;
	}

	private static readonly byte[] BlankPng = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

	/// <summary>The client config answered, without coupons (e.g. "banners").</summary>
	public readonly Dictionary<string, object> ClientConfig = new Dictionary<string, object>();
	/// <summary>The coupons of the client config: none unless a test sets one.</summary>
	public readonly Dictionary<string, int> Coupons = new Dictionary<string, int>();
	public readonly List<Query> Queries = new List<Query>();
	/// <summary>The size in bits of the public key of the client's last key exchange.</summary>
	public int ClientKeyBits;

	public readonly int Port;
	private readonly HttpListener listener = new HttpListener();
	private readonly RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(512);
	private readonly Dictionary<long, Session> sessions = new Dictionary<long, Session>();
	private readonly Random random = new Random();

	/// <summary>Port 0 takes a free port.</summary>
	public MetricsServer(int port)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Url
	{
		get { return "http://127.0.0.1:" + Port + "/"; }
	}

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			byte[] answer;
			try
			{
				if (context.Request.HttpMethod == "GET")
				{
					context.Response.ContentType = "image/png";
					answer = BlankPng;
				}
				else
				{
					string body = new StreamReader(context.Request.InputStream).ReadToEnd();
					answer = Encoding.UTF8.GetBytes(Answer(ParseForm(context.Request.ContentType, body)));
				}
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 500;
				answer = Encoding.UTF8.GetBytes(e.Message);
			}
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	/// <summary>The text fields of a multipart/form-data body (how the client's WWWForm posts).</summary>
	private static Dictionary<string, string> ParseForm(string contentType, string body)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9);
		foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
		{
			int head = part.IndexOf("\r\n\r\n");
			int name = part.IndexOf("name=\"");
			if (head < 0 || name < 0 || name > head) continue;
			name += 6;
			fields[part.Substring(name, part.IndexOf('"', name) - name)] = part.Substring(head + 4, part.Length - head - 6);
		}
		return fields;
	}

	private string Answer(Dictionary<string, string> fields)
	{
		string action;
		if (fields.TryGetValue("crypto_action", out action))
		{
			return action == "pub" ? PublicKey(fields["key"]) : SymmetricKey(fields["sid"], fields["key"]);
		}
		if (fields.ContainsKey("crypto") && fields.ContainsKey("data"))
		{
			Session session = sessions[long.Parse(fields["sid"])];
			string json = Encoding.ASCII.GetString(Crypt(session, false, Convert.FromBase64String(fields["data"])));
			Dictionary<string, string> query = JsonConvert.DeserializeObject<Dictionary<string, string>>(json.TrimEnd('\0'));
			Record(true, query);
			byte[] reply = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(Reply(query)));
			return JsonConvert.SerializeObject(new Dictionary<string, object>
			{
				{ "crypto", true },
				{ "data", Convert.ToBase64String(Crypt(session, true, reply)) }
			});
		}
		Record(false, fields);
		return JsonConvert.SerializeObject(Reply(fields));
	}

	private void Record(bool encrypted, Dictionary<string, string> fields)
	{
		Queries.Add(new Query { Encrypted = encrypted, Fields = fields });
	}

	private Dictionary<string, object> Reply(Dictionary<string, string> query)
	{
		Dictionary<string, object> reply = new Dictionary<string, object>();
		string action;
		if (query.TryGetValue("action", out action) && action == "client_config")
		{
			reply = new Dictionary<string, object>(ClientConfig);
			reply["coupons"] = new Dictionary<string, int>(Coupons);
		}
		return reply;
	}

	/// <summary>
	/// "pub": takes the client's key (exponent length, exponent, modulus) and answers the session
	/// id, this server's key and its 3DES half, encrypted with the client's key.
	/// </summary>
	private string PublicKey(string key64)
	{
		byte[] key = Convert.FromBase64String(key64);
		Session session = new Session();
		session.ClientExponent = new byte[key[0]];
		Array.Copy(key, 1, session.ClientExponent, 0, key[0]);
		session.ClientModulus = new byte[key.Length - 1 - key[0]];
		Array.Copy(key, 1 + key[0], session.ClientModulus, 0, session.ClientModulus.Length);
		ClientKeyBits = session.ClientModulus.Length * 8;

		TripleDES tdes = TripleDES.Create();
		session.ServerIV = tdes.IV;
		session.ServerKey = tdes.Key;
		byte[] sym = new byte[session.ClientModulus.Length];
		sym[0] = (byte) tdes.IV.Length;
		sym[1] = (byte) tdes.Key.Length;
		tdes.IV.CopyTo(sym, 2);
		tdes.Key.CopyTo(sym, 2 + tdes.IV.Length);

		RSACryptoServiceProvider client = new RSACryptoServiceProvider();
		client.ImportParameters(new RSAParameters { Exponent = session.ClientExponent, Modulus = session.ClientModulus });

		long sid = random.Next(1, int.MaxValue);
		sessions[sid] = session;
		RSAParameters own = rsa.ExportParameters(false);
		return JsonConvert.SerializeObject(new Dictionary<string, string>
		{
			{ "SID", sid.ToString() },
			{ "PKE", Convert.ToBase64String(own.Exponent) },
			{ "PKN", Convert.ToBase64String(own.Modulus) },
			{ "SYM", Convert.ToBase64String(client.EncryptValue(sym)) }
		});
	}

	/// <summary>
	/// "sym": takes the client's 3DES half, encrypted with this server's key; the session key is
	/// the XOR of both halves.
	/// </summary>
	private string SymmetricKey(string sid, string key64)
	{
		Session session = sessions[long.Parse(sid)];
		byte[] plain = rsa.DecryptValue(Convert.FromBase64String(key64));
		session.IV = new byte[plain[0]];
		session.Key = new byte[plain[1]];
		for (int i = 0; i < session.IV.Length; i++) session.IV[i] = (byte) (plain[2 + i] ^ session.ServerIV[i]);
		for (int i = 0; i < session.Key.Length; i++) session.Key[i] = (byte) (plain[2 + session.IV.Length + i] ^ session.ServerKey[i]);
		return "{}";
	}

	private static byte[] Crypt(Session session, bool encrypt, byte[] data)
	{
		TripleDES tdes = TripleDES.Create();
		tdes.Padding = PaddingMode.Zeros;
		ICryptoTransform transform = encrypt ? tdes.CreateEncryptor(session.Key, session.IV) : tdes.CreateDecryptor(session.Key, session.IV);
		return transform.TransformFinalBlock(data, 0, data.Length);
	}
}
