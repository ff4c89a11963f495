// Stand-in for the content update storage and the time server (servers that can't be had here):
// serves a folder over HTTP on 127.0.0.1, and answers the time path with two characters and then
// the current Unix time in milliseconds. A text file's "{server}" reads as this server's address.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class ContentServer
{
	public const string TimePath = "/time";
	private readonly HttpListener listener = new HttpListener();
	private readonly string folder;

	public ContentServer(string folder, int port)
	{
		this.folder = Path.GetFullPath(folder);
		Address = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Address + "/");
	}

	// No trailing '/'.
	public string Address { get; private set; }

	public void Start()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	private async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			Answer(context);
		}
	}

	private void Answer(HttpListenerContext context)
	{
		string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
		byte[] body = null;
		if (path == TimePath)
		{
			body = Encoding.UTF8.GetBytes("t=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
		}
		else
		{
			string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
			if (file.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(file))
			{
				body = File.ReadAllBytes(file);
				if (file.EndsWith(".txt"))
					body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{server}", Address));
			}
		}
		try
		{
			if (body == null)
				context.Response.StatusCode = 404;
			else
				context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
		catch (Exception)
		{
		}
	}
}
