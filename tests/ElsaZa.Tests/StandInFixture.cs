using ElsaZa.StandIn;
using Microsoft.AspNetCore.Builder;

namespace ElsaZa.Tests
{
    /// <summary>Starts the back-end stand-in on a free loopback port for one test class.</summary>
    public class StandInFixture : IAsyncLifetime
    {
        public WebApplication App { get; private set; }

        public string BaseUrl { get; private set; }

        public async Task InitializeAsync()
        {
            (App, BaseUrl) = await StandInServer.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }
}
