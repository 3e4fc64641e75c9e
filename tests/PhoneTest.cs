/*
 * Gives each test a fresh phone and song server. The static constructor points the app's server
 * URIs at one free loopback port. Each instance makes a new temporary folder, resets the app's
 * static settings and song list, sends Console output into a buffer, and starts a server on its
 * own folder. A test then publishes a show, starts the app and runs commands; StartApp and Do
 * return everything printed since they began, toasts and server lines included. Dispose stops the
 * server and restores the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Android.App;
using BrameRo.Droid;
using BrameRo.Models;
using Xamarin.Forms.Platform.Android;
using Xunit;

// The app keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrameRo.Tests
{
    // Each test gets a new save folder, a song server on its own folder, and the console as the
    // phone's screen.
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// Chosen once for the whole run and shared by every test's server. Each test binds the
        /// port again after the previous server has stopped, which works because tests do not run
        /// in parallel.
        /// </summary>
        static readonly int Port = FreePort();
        /// <summary>
        /// Lines in the "Artist|Title" form that Publish and RulesTests read. Two of the artists
        /// name two singers.
        /// </summary>
        protected static readonly string[] Songs =
        {
            "Queen|Bohemian Rhapsody",
            "ABBA|Waterloo",
            "Elton John & Kiki Dee|Don't Go Breaking My Heart",
            "Queen and David Bowie|Under Pressure",
            "ABBA|Dancing Queen",
        };

        protected readonly string ServerFolder;
        protected SongServer.SongServer Server;
        protected TextScreen Screen;
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        static PhoneTest()
        {
            Globals.BaseServerURI = $"http://127.0.0.1:{Port}/";
            Globals.DefaultBlobContainerURI = Globals.BaseServerURI + "hostdbs/";
        }

        protected PhoneTest()
        {
            // A new unique folder for each test, so no saved settings or published show carry over
            // between tests. The phone subfolder is only named here, not created.
            string folder = Directory.CreateTempSubdirectory("bramero").FullName;
            ServerFolder = Path.Combine(folder, "server");
            Globals.DefaultSaveDirectory = Path.Combine(folder, "phone");
            Globals.DefaultCustomerUserSettingsDbPath = Path.Combine(Globals.DefaultSaveDirectory, Globals.DefaultCustomerUserSettingsDbName);
            Globals.CustomUserSettings = new CustomUserSettings();
            Globals.SongList = new List<OnlineSong>();
            // Set before the server starts, so the server's printed lines also land in the buffer.
            Console.SetOut(output);
            StartServer();
        }

        public void Dispose()
        {
            Server.Stop();
            Console.SetOut(console);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        protected void StartServer()
        {
            // A new instance each time, because a closed HttpListener cannot be started again.
            Server = new SongServer.SongServer(ServerFolder, Port);
            Server.Start();
        }

        protected void Publish(string code, params string[] songs)
        {
            // The list file sits beside the show folders that Publish creates under ServerFolder.
            string list = Path.Combine(Directory.CreateDirectory(ServerFolder).FullName, code + ".txt");
            File.WriteAllLines(list, songs);
            SongServer.SongServer.Publish(ServerFolder, code, list);
        }

        // Starts the app as Android starts the head's main activity, with the settings read from the
        // save folder.
        protected string StartApp()
        {
            Globals.CustomUserSettings = new CustomUserSettings();
            // The buffer is cleared before launching, so the returned text is just what the launch
            // printed.
            output.GetStringBuilder().Clear();
            Screen = Launcher.Launch(typeof(MainActivity).Assembly).Screen;
            return output.ToString();
        }

        // Runs the commands and returns what they printed.
        protected string Do(params string[] commands)
        {
            // Execute returns false when the app closes, but that value is ignored, so commands
            // after a closing back still run against the screen.
            output.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                Screen.Execute(command);
            }
            return output.ToString();
        }

        protected void EnterShow()
        {
            Publish("pub", Songs);
            StartApp();
            // Leaves the app with the show entered; JobTests expect the search page at this point.
            Do("type entryShowCode pub", "tap BtnEnterShow");
        }
    }
}
