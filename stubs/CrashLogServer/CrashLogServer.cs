// Replacement of the crash-log server that CrashUploaderGUI posts to: listens on 127.0.0.1 and keeps
// the fields of each multipart or url-encoded form it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class CrashLogServer : IDisposable
{
	readonly HttpListener mListener = new HttpListener();
	readonly List<Dictionary<string, byte[]>> mReports = new List<Dictionary<string, byte[]>>();

	public string Url { get; private set; }

	public CrashLogServer(int port)
	{
		Url = "http://127.0.0.1:" + port + "/crashlog.php";
		mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		mListener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>The forms received so far, field name to raw value.</summary>
	public List<Dictionary<string, byte[]>> Reports
	{
		get { lock (mReports) return new List<Dictionary<string, byte[]>>(mReports); }
	}

	void Serve()
	{
		while (mListener.IsListening)
		{
			HttpListenerContext context;
			try { context = mListener.GetContext(); }
			catch (Exception) { return; }
			MemoryStream body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			Dictionary<string, byte[]> form = ParseForm(context.Request.ContentType ?? "", body.ToArray());
			lock (mReports) mReports.Add(form);
			byte[] answer = Encoding.ASCII.GetBytes("OK");
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	static Dictionary<string, byte[]> ParseForm(string contentType, byte[] body)
	{
		Dictionary<string, byte[]> form = new Dictionary<string, byte[]>();
		int b = contentType.IndexOf("boundary=");
		if (b < 0)
		{
			foreach (string pair in Encoding.ASCII.GetString(body).Split('&'))
			{
				string[] kv = pair.Split(new[] { '=' }, 2);
				if (kv.Length == 2)
					form[Uri.UnescapeDataString(kv[0])] = Encoding.UTF8.GetBytes(Uri.UnescapeDataString(kv[1].Replace('+', ' ')));
			}
			return form;
		}
		byte[] boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim('"'));
		int pos = IndexOf(body, boundary, 0);
		while (pos >= 0)
		{
			int headerStart = pos + boundary.Length + 2;
			int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
			int next = IndexOf(body, boundary, headerStart);
			if (headerEnd < 0 || next < 0)
				break;
			string headers = Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart);
			int n = headers.IndexOf("name=\"");
			if (n >= 0)
			{
				string name = headers.Substring(n + 6, headers.IndexOf('"', n + 6) - n - 6);
				byte[] value = new byte[next - 2 - (headerEnd + 4)];
				Array.Copy(body, headerEnd + 4, value, 0, value.Length);
				form[name] = value;
			}
			pos = next;
		}
		return form;
	}

	static int IndexOf(byte[] data, byte[] pattern, int start)
	{
		for (int i = start; i <= data.Length - pattern.Length; i++)
		{
			int j = 0;
			while (j < pattern.Length && data[i + j] == pattern[j])
				j++;
			if (j == pattern.Length)
				return i;
		}
		return -1;
	}

	public void Dispose()
	{
		mListener.Close();
	}
}
