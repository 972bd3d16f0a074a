// Starts the stand-in for the game's servers (stubs/ContentServer) on the content folder copied to
// the output, and points the game's unchanged URLs at it through the standard proxy setting
// (HttpClient.DefaultProxy), unless the user gave a proxy in the environment (http_proxy or
// HTTP_PROXY), which .NET then reads and which is left alone.
using System;
using System.IO;
using System.Net;
using System.Net.Http;

public static class Servers {
	public static void Start() {
		var baseUri = ContentServer.Start(Path.Combine(AppContext.BaseDirectory, "content"));
		var userProxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
		if (string.IsNullOrEmpty(userProxy)) HttpClient.DefaultProxy = new WebProxy(baseUri);
	}
}
