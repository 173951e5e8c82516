using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using PelveBex.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelveBex.Tests
{
    /// <summary>
    /// The stub server on a free loopback port, started once for all tests.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly WebApplication _app;
        private readonly StringWriter _log = new StringWriter();

        public Server()
        {
            Console.SetOut(TextWriter.Synchronized(_log));
            _app = StubServer.StubServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            _app.StartAsync().GetAwaiter().GetResult();
            Url = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        public string Url { get; }

        /// <summary>
        /// The line the server printed for each request it handled.
        /// </summary>
        public string Log => _log.ToString();

        public void Dispose() => _app.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<Server>
    {
    }

    /// <summary>
    /// A phone with a clean data folder running the app against the stub server; actions are typed
    /// as on the host's screen, and elements are found by their text.
    /// </summary>
    public sealed class Session
    {
        public const string NzStore = "https://www.farmgatestall.example/store/3f2a6c1e-7b4d-4e8a-9c1f-5d6e7f8a9b01";
        public const string GbStore = "https://www.farmgatestall.example/store/1a2b3c4d-5e6f-4a7b-8c9d-0e1f2a3b4c03";
        public const string DemoStore = "https://www.farmgatestall.example/store/d3e4f5a6-b7c8-4d9e-a0f1-b2c3d4e5f604";
        public const string CaStore = "https://www.farmgatestall.example/store/e5f6a7b8-c9d0-4e1f-a2b3-c4d5e6f70705";

        private readonly StringWriter _output = new StringWriter();
        private Phone _phone;

        public Session(Server server)
        {
            UseCleanDataFolder();
            foreach (var name in new[] { "PELVEBEX_API_URL", "PELVEBEX_IDENTITY_URL", "PELVEBEX_POLI_URL", "PELVEBEX_STRIPE_URL" })
                Environment.SetEnvironmentVariable(name, server.Url);
            Plugin.Connectivity.CrossConnectivity.Current.IsConnected = true;
        }

        /// <summary>
        /// A new app data folder, as on a phone the app was just installed on.
        /// </summary>
        public static void UseCleanDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pelvebex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }

        public string Screen { get; private set; }

        /// <summary>
        /// Everything printed since the session started: screens, alerts and device actions.
        /// </summary>
        public string Output => _output.ToString();

        public string Start()
        {
            _phone = new Phone(_output);
            return Screen = _phone.Start(() => new App());
        }

        public string Do(string action) => Screen = _phone.Do(action);

        /// <summary>
        /// The number of the first element on the screen whose line holds the text, after the line
        /// that holds after.
        /// </summary>
        public string Number(string text, string after = "===")
        {
            var line = Screen.Split('\n').SkipWhile(l => !l.Contains(after)).FirstOrDefault(l => l.Contains(text) && Regex.IsMatch(l, @"\[\d+\]"))
                ?? throw new InvalidOperationException($"No '{text}' after '{after}' on\n{Screen}");
            return Regex.Match(line, @"\[(\d+)\]").Groups[1].Value;
        }

        public string Tap(string text, string after = "===") => Do($"tap {Number(text, after)}");

        /// <summary>
        /// Selects the list item that shows the text.
        /// </summary>
        public string Select(string text) => Do($"select {Number("list of")} {Item(text)}");

        public string Menu(string text, string action) => Do($"menu {Number("list of")} {Item(text)} {action}");

        private string Item(string text)
        {
            var lines = Screen.Split('\n');
            var header = lines.Take(Array.FindIndex(lines, l => l.Contains(text))).Last(l => l.Trim().StartsWith("item "));
            return Regex.Match(header, @"item (\d+)").Groups[1].Value;
        }

        /// <summary>
        /// What was printed since the mark, a length of Output.
        /// </summary>
        public string Since(int mark) => Output.Substring(mark);

        public string Type(string placeholder, string value) => Do($"type {Number($"'{placeholder}")} {value}");

        /// <summary>
        /// Registers a new user from the register screen, which lands on the home tab.
        /// </summary>
        public string Register(string email, string password = "Tuatara#2024")
        {
            Type("First name", "Ann");
            Type("Last name", "Smith");
            Type("Email", email);
            Type("Password", password);
            Do($"toggle {Number("switch")}");
            return Tap("button Register");
        }

        /// <summary>
        /// A started app with a new user signed in on the home tab.
        /// </summary>
        public string StartSignedIn()
        {
            Start();
            return Register($"user{Guid.NewGuid():N}@example.com");
        }
    }
}
