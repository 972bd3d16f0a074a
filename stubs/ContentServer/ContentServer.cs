// Stand-in for the game's content and time servers: coloring.example and coloring.content.example
// (catalogue, covers, banners, archives, music) and games.example/t/info.txt (the time). Kestrel on
// a free loopback port answers GET requests sent to it as an HTTP proxy (absolute-form targets) with
// the file contentRoot/<host>/<path>; info.txt answers the current Unix time in seconds. Logs nothing.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

public static class ContentServer {
	const string TimeHost = "games.example";
	const string TimePath = "/t/info.txt";

	/// <summary>Starts the server on 127.0.0.1 and a free port; returns its base URI.</summary>
	public static Uri Start(string contentRoot) {
		var root = Path.GetFullPath(contentRoot).TrimEnd(Path.DirectorySeparatorChar);
		// The empty builder adds no logging providers, so nothing reaches the console.
		var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions { ContentRootPath = root });
		builder.WebHost.UseKestrelCore().UseUrls("http://127.0.0.1:0");
		// No console lifetime: Ctrl+C and SIGTERM stay the game's.
		builder.Services.AddSingleton<IHostLifetime, NoLifetime>();
		var app = builder.Build();
		app.Run(context => Answer(context, root));
		// Started off the caller's thread, so a synchronization context there cannot block it.
		Task.Run(() => app.StartAsync()).GetAwaiter().GetResult();
		var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		return new Uri(address.TrimEnd('/') + "/");
	}

	static Task Answer(HttpContext context, string root) {
		var request = context.Request;
		var response = context.Response;
		if (!HttpMethods.IsGet(request.Method)) {
			response.StatusCode = StatusCodes.Status405MethodNotAllowed;
			return Task.CompletedTask;
		}
		var host = request.Host.Host.ToLowerInvariant();
		var path = request.Path.Value ?? string.Empty;
		if (host == TimeHost && path == TimePath) {
			response.ContentType = "text/plain";
			return response.WriteAsync(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
		}
		var file = Resolve(root, host, path);
		if (file == null || !File.Exists(file)) {
			response.StatusCode = StatusCodes.Status404NotFound;
			return Task.CompletedTask;
		}
		response.ContentType = ContentType(file);
		response.ContentLength = new FileInfo(file).Length;
		return response.SendFileAsync(file);
	}

	/// <summary>root/host/path, or null when that would leave the host's folder.</summary>
	static string Resolve(string root, string host, string path) {
		if (host.Length == 0 || host.Trim('.').Length == 0 || host.IndexOfAny(new[] { '/', '\\' }) >= 0) return null;
		var hostFolder = Path.Combine(root, host);
		var relative = path.TrimStart('/');
		if (relative.Length == 0 || relative.Split('/', '\\').Contains("..")) return null;
		var file = Path.GetFullPath(Path.Combine(hostFolder, relative));
		return file.StartsWith(hostFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? file : null;
	}

	static string ContentType(string file) {
		switch (Path.GetExtension(file).ToLowerInvariant()) {
			case ".json": return "application/json";
			case ".jpg": return "image/jpeg";
			case ".zip": return "application/zip";
			case ".mp3": return "audio/mpeg";
			default: return "application/octet-stream";
		}
	}

	sealed class NoLifetime : IHostLifetime {
		public Task WaitForStartAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
		public Task StopAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
	}
}
