// Stand-in for the programme's back end (SOAP services and REST calls), bound to loopback.
// It answers every call from plain data files under data/ (or the folder given by --data).
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace ElsaZa.StandIn
{
    public static class StandInServer
    {
        public static string DefaultDataDir => Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>Builds the server from command-line arguments (--urls, --data DIR).</summary>
        public static WebApplication Build(string[] args)
        {
            var dataDir = DefaultDataDir;
            var rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) dataDir = Path.GetFullPath(args[++i]);
                else rest.Add(args[i]);
            }
            var builder = WebApplication.CreateBuilder(rest.ToArray());
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var data = new DataFolder(dataDir);
            RestRoutes.Map(app, data);
            SoapRoutes.Map(app, data);
            return app;
        }

        /// <summary>Starts the server on a free loopback port; returns it with its base address.</summary>
        public static async Task<(WebApplication App, string BaseUrl)> StartAsync(string dataDir = null)
        {
            var args = new List<string> { "--urls", "http://127.0.0.1:0" };
            if (dataDir != null) { args.Add("--data"); args.Add(dataDir); }
            var app = Build(args.ToArray());
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features
                .Get<IServerAddressesFeature>().Addresses.First();
            return (app, address.TrimEnd('/'));
        }
    }

    /// <summary>The folder the answers are read from.</summary>
    public class DataFolder
    {
        public DataFolder(string root) { Root = root; }

        public string Root { get; }

        public string PathOf(params string[] parts) => Path.Combine(new[] { Root }.Concat(parts).ToArray());

        public bool Exists(params string[] parts) => File.Exists(PathOf(parts));

        public string Read(params string[] parts) => File.ReadAllText(PathOf(parts));
    }
}
