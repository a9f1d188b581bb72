using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace SMApi.Tests
{
    /// <summary>
    ///     Starts the stand-in service on a free local port and points the library's posts at it.
    /// </summary>
    public class UmkbFixture : IDisposable
    {
        private readonly WebApplication _app;

        public UmkbFixture()
        {
            _app = Umkb.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning" });
            _app.Start();
            Environment.SetEnvironmentVariable("UMKB_URL", _app.Urls.First());
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
        }
    }
}
