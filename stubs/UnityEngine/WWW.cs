// Part of the engine stand-in: WWW (completes in its constructor: file:// reads, http:// requests) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        byte[] data = new byte[0];

        public WWW(string url) : this(url, (WWWForm)null) { }

        /// <summary>With a form, POSTs its fields as multipart/form-data.</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://")) data = File.ReadAllBytes(new Uri(url).LocalPath);
                else if (url.StartsWith("http://") || url.StartsWith("https://")) Request(form);
                else error = "Unsupported URL: " + url;
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                error = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
                if (response != null) data = ReadAll(response);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is UriFormatException)
            {
                error = "Couldn't open file " + url + ": " + e.Message;
            }
        }

        void Request(WWWForm form)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (form != null)
            {
                byte[] body = form.data;
                request.Method = "POST";
                request.ContentType = form.ContentType;
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) data = ReadAll(response);
        }

        static byte[] ReadAll(WebResponse response)
        {
            using (Stream s = response.GetResponseStream())
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        public string url { get; private set; }
        /// <summary>
        /// Always true here, since the request finished in the constructor. In Unity isDone stays
        /// false until the download completes.
        /// </summary>
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Decode(data); } }

        /// <summary>A new blank texture of the image's size (PNG header), else 2x2.</summary>
        public Texture2D texture { get { return MakeTexture(data); } }

        /// <summary>
        /// Ignores the downloaded bytes and gives an empty MovieTexture; Unity builds the movie
        /// from the data.
        /// </summary>
        public MovieTexture movie { get { return new MovieTexture(); } }

        public void Dispose() { data = new byte[0]; }

        internal static string Decode(byte[] bytes)
        {
            string s = Encoding.UTF8.GetString(bytes);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        /// <summary>
        /// Reads only the big-endian width and height the PNG standard places at bytes 16 to 23 and
        /// leaves the texture blank. Unity decodes the pixels instead.
        /// </summary>
        internal static Texture2D MakeTexture(byte[] png)
        {
            int w = 2, h = 2;
            if (png.Length >= 24 && png[0] == 0x89 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G')
            {
                w = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
                h = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
            }
            return new Texture2D(w, h, TextureFormat.RGB24, false);
        }
    }

    public sealed class WWWForm
    {
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
        readonly List<byte[]> parts = new List<byte[]>();

        public void AddField(string fieldName, string value)
        {
            Part("Content-Disposition: form-data; name=\"" + fieldName + "\"\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n",
                Encoding.UTF8.GetBytes(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            Part("Content-Disposition: form-data; name=\"" + fieldName + "\"; filename=\"" + fileName + "\"\r\nContent-Type: "
                + (mimeType ?? "application/octet-stream") + "\r\n\r\n", contents);
        }

        void Part(string head, byte[] body)
        {
            byte[] h = Encoding.UTF8.GetBytes("--" + boundary + "\r\n" + head);
            byte[] all = new byte[h.Length + body.Length + 2];
            h.CopyTo(all, 0);
            body.CopyTo(all, h.Length);
            all[all.Length - 2] = (byte)'\r';
            all[all.Length - 1] = (byte)'\n';
            parts.Add(all);
        }

        internal string ContentType { get { return "multipart/form-data; boundary=" + boundary; } }

        public byte[] data
        {
            get
            {
                MemoryStream m = new MemoryStream();
                foreach (byte[] p in parts) m.Write(p, 0, p.Length);
                byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                m.Write(end, 0, end.Length);
                return m.ToArray();
            }
        }
    }
}
