using System;
using System.IO;
using System.Threading.Tasks;
using AndroidHost;
using FennoVexServer;
using Program = FennoVexServer.Program;
using Microsoft.AspNetCore.Builder;

namespace FennoVex.Tests
{
    /// <summary>
    /// The backend stand-in on a free loopback port and a phone with the app, started as the
    /// program starts them; the phone's device folder is the test's own.
    /// </summary>
    internal sealed class Harness : IAsyncDisposable
    {
        private Harness(WebApplication server, string deviceDirectory)
        {
            Server = server;
            DeviceDirectory = deviceDirectory;
        }

        public WebApplication Server { get; }

        public ServerState State => Program.State(Server);

        public string DeviceDirectory { get; }

        public Phone Phone { get; private set; }

        public Screen Screen => Phone.Screen;

        public object Current => Screen.Current;

        public static async Task<Harness> StartAsync()
        {
            var server = Program.Build("http://127.0.0.1:0");
            await server.StartAsync();
            var harness = new Harness(server, Directory.CreateTempSubdirectory("fennovex-phone").FullName);
            harness.StartPhone();
            return harness;
        }

        /// <summary>
        /// Starts the app again on the same device, as after closing it.
        /// </summary>
        public void StartPhone()
        {
            Phone?.Stop();
            Phone = Phone.Start(Program.BaseUrl(Server), DeviceDirectory, TextWriter.Null);
        }

        /// <summary>
        /// Types the lines on the phone, one after the other.
        /// </summary>
        public void Type(params string[] lines)
        {
            foreach (var line in lines)
            {
                Screen.Execute(line);
            }
        }

        /// <summary>
        /// Signs a new user up from the splash screen, creates the PIN and skips the phone, as a
        /// user does; ends on the home screen.
        /// </summary>
        public void SignUp(string email, string password = "secret123", string pin = "1234")
        {
            Type("do SignUpCommand", $"set Login {email}", $"set Password {password}", "set AcceptEULA true", "do SignUpCommand");
            Screen.WaitUntil(() => Current is FennoVex.Core.MvvmCore.PinViewModel);
            EnterPin(pin);
            EnterPin(pin);
            Screen.WaitUntil(() => Current is global::MvvmCore.ViewModels.VerificationPhoneNumber.AddRegistrationPhoneViewModel);
            Type("do SkipCommand");
            Screen.WaitUntil(() => Current is FennoVex.Core.MvvmCore.RootViewModel);
        }

        public void EnterPin(string pin)
        {
            foreach (var digit in pin)
            {
                Type($"do NumberTappedCommand {digit}");
            }
        }

        public async ValueTask DisposeAsync()
        {
            Phone?.Stop();
            await Server.StopAsync();
            await Server.DisposeAsync();
        }
    }
}
