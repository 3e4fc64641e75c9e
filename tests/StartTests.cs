/*
 * Checks the start screen: a settings file written before launch puts its show code, upper-cased,
 * into the entry field, and tapping the website link opens a web page that back leaves again.
 */
using System.IO;
using BrameRo.Helpers;
using BrameRo.Models;
using BrameRo.Pages;
using Xunit;

namespace BrameRo.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void Start_ShowsSavedShowCodeUpperCased()
        {
            Directory.CreateDirectory(Globals.DefaultSaveDirectory);
            // The save directory is created first so the settings file can be written there, as if
            // an earlier session had saved "pub".
            ProtobufHelpers.WriteSerializedFile(new CustomUserSettings { HostIdentifier = "pub" }, Globals.DefaultCustomerUserSettingsDbPath);

            string screen = StartApp();

            Assert.Contains("---- MainPage ----", screen);
            Assert.Contains("[entryShowCode: PUB]", screen);
        }

        [Fact]
        public void WebsiteLink_OpensSiteInWebPageAndBackReturns()
        {
            StartApp();

            string screen = Do("tap LblWebsiteLink");

            Assert.IsType<WebPageViewPage>(Screen.CurrentPage);
            Assert.Contains("songbook-site.example", screen);
            Assert.Contains("web page: http://www.songbook-site.example", screen);
            Do("back");
            Assert.IsType<MainPage>(Screen.CurrentPage);
        }
    }
}
