/*
 * Tests drive the app through text commands. Publish places a song list for a show code in the
 * server folder, StartApp launches the app, and Do runs steps such as type, tap, enter or back,
 * returning the screen text that the asserts search. Globals and Screen.CurrentPage expose the
 * loaded songs, the saved settings and the current page after each step.
 */
using System.IO;
using System.Linq;
using BrameRo.Pages;
using Xunit;

namespace BrameRo.Tests
{
    public class ShowTests : PhoneTest
    {
        [Fact]
        public void EnterShow_DownloadsSongListAndOpensSearchPage()
        {
            Publish("pub", Songs);
            StartApp();

            // The typed code "p ub" must appear as "PUB" in the welcome text and be saved as
            // "pub", so the space and the case are both dropped.
            string screen = Do("type entryShowCode p ub", "tap BtnEnterShow");

            Assert.IsType<SearchPage>(Screen.CurrentPage);
            Assert.Contains("Welcome to PUB's Show", screen);
            Assert.Equal(Songs.Length, Globals.SongList.Count);
            Assert.Equal("pub", Globals.CustomUserSettings.HostIdentifier);
        }

        [Fact]
        public void UnknownShowCode_ToastsAndStaysOnMainPage()
        {
            StartApp();

            string screen = Do("type entryShowCode nobody", "tap BtnEnterShow");

            Assert.Contains("toast (error): Check your connection or try a different ShowCode", screen);
            Assert.IsType<MainPage>(Screen.CurrentPage);
        }

        [Fact]
        public void UploadDate_KeepsLocalCopyUntilRemoteIsNewer()
        {
            EnterShow();
            // Writing back the first pub.json after republishing leaves the remote date equal to
            // the local one, so the app must keep its old list even though the songs changed; the
            // later Publish without a restore is expected to trigger a download.
            string sameDate = File.ReadAllText(Path.Combine(ServerFolder, "pub", "pub.json"));
            Publish("pub", "Blondie|Call Me");
            File.WriteAllText(Path.Combine(ServerFolder, "pub", "pub.json"), sameDate);

            StartApp();
            // No code is typed here, so the restarted app must reuse the code saved when the show
            // was entered.
            Do("tap BtnEnterShow");
            Assert.Equal(Songs.Length, Globals.SongList.Count);

            Publish("pub", "Blondie|Call Me");
            StartApp();
            Do("tap BtnEnterShow");
            Assert.Equal("Call Me", Globals.SongList.Single().Title);
        }

        [Fact]
        public void MissingOrCutLocalCopy_IsDownloadedAgain()
        {
            EnterShow();
            File.Delete(Globals.DefaultSongDbPath);
            StartApp();
            Do("tap BtnEnterShow");
            Assert.Equal(Songs.Length, Globals.SongList.Count);

            Publish("pub", "Blondie|Call Me");
            string db = Path.Combine(ServerFolder, "pub", "pub.db");
            byte[] whole = File.ReadAllBytes(db);
            // A database cut to half its length must fail with the same toast as an unknown code,
            // and the app must not load a partial song list.
            File.WriteAllBytes(db, whole.Take(whole.Length / 2).ToArray());
            StartApp();
            Assert.Contains("toast (error): Check your connection or try a different ShowCode", Do("tap BtnEnterShow"));
            Assert.IsType<MainPage>(Screen.CurrentPage);

            File.WriteAllBytes(db, whole);
            StartApp();
            Do("tap BtnEnterShow");
            Assert.Equal("Call Me", Globals.SongList.Single().Title);
        }

        [Fact]
        public void ShowCode_IsThereAfterRestart()
        {
            Publish("pub", Songs);
            StartApp();
            // Pressing enter in the field, without tapping BtnEnterShow, is enough for the code to
            // be kept across a restart.
            Do("type entryShowCode Pub", "enter entryShowCode");

            Assert.Contains("[entryShowCode: PUB]", StartApp());
        }
    }
}
