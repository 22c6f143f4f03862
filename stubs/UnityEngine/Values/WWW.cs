// Stand-in for Unity's WWW (not Unity's code): reads a local file (plain path or file:// URL) at once; done when constructed.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public string url { get; }
		public byte[] bytes { get; } = new byte[0];
		public string text { get; } = string.Empty;
		public string error { get; }
		public bool isDone => true;

		public override bool keepWaiting => !isDone;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
				bytes = File.ReadAllBytes(path);
				using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
					text = reader.ReadToEnd();
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is UriFormatException || e is ArgumentException)
			{
				error = e.Message;
			}
		}

		public void Dispose() { }
	}
}
