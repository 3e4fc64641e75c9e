/*
 * Drives the app through the text screen, starting after the base class has published the show pub
 * with its five songs and the constructor has entered that show. Each test sends typed touches
 * with Do, then checks the printed screen, the toasts, the server's lines and sometimes the
 * settings file the app saves. Taps that name a row follow the sorted all-songs order: ABBA
 * Dancing Queen, ABBA Waterloo, Elton John & Kiki Dee, Queen, then Queen and David Bowie.
 */
using System.Linq;
using BrameRo.Helpers;
using BrameRo.Models;
using BrameRo.Pages;
using Xunit;

namespace BrameRo.Tests
{
    // The search page's and the results page's jobs, after a show is entered.
    public class JobTests : PhoneTest
    {
        public JobTests()
        {
            EnterShow();
        }

        /// <summary>
        /// Keeps only lines that begin with a digit, which are the numbered ListView rows; the ----
        /// frame lines and the toasts are dropped. TrimEnd also removes the carriage return left
        /// where the newline is \r\n.
        /// </summary>
        static string[] Rows(string screen) => screen.Split('\n').Where(line => line.Length > 0 && char.IsDigit(line[0])).Select(line => line.TrimEnd()).ToArray();

        [Fact]
        public void Search_ListsMatchesSortedOrToasts()
        {
            // Two letters are fewer than the three needed, so the app toasts and does not search.
            // A term that matches nothing toasts No Results, and the search page stays on screen.
            // Pressing enter in the field searches just as the button does.
            Assert.Contains("toast: Please Enter at least 3 digits ", Do("type entrySearchText qu", "tap BtnSearch"));
            Assert.Contains("toast: No Results", Do("type entrySearchText zzz", "enter entrySearchText"));
            Assert.IsType<SearchPage>(Screen.CurrentPage);

            // Upper case still matches. The rows are the three songs with queen in the artist or
            // title, sorted by artist, and each star is empty because no favorite is saved yet.
            string screen = Do("type entrySearchText QUEEN", "tap BtnSearch");

            Assert.IsType<SearchListViewPage>(Screen.CurrentPage);
            Assert.Equal(new[]
            {
                "1. ABBA  Dancing Queen  (SongRequest: request.png)  (Lyrics: lyrics.png)  (Favorite: favorite_empty.png)",
                "2. Queen  Bohemian Rhapsody  (SongRequest: request.png)  (Lyrics: lyrics.png)  (Favorite: favorite_empty.png)",
                "3. Queen and David Bowie  Under Pressure  (SongRequest: request.png)  (Lyrics: lyrics.png)  (Favorite: favorite_empty.png)",
            }, Rows(screen));
        }

        [Fact]
        public void DuetsAndAllSongs_ListTheirSongs()
        {
            // Only the two songs whose artist names two singers are listed as duets.
            string[] duets = Rows(Do("tap BtnSearchDuets"));
            Assert.Equal(2, duets.Length);
            Assert.StartsWith("1. Elton John & Kiki Dee  Don't Go Breaking My Heart", duets[0]);
            Assert.StartsWith("2. Queen and David Bowie  Under Pressure", duets[1]);

            // back returns to the search page. The all-songs list then has one row per published
            // song, five in all.
            string[] all = Rows(Do("back", "tap BtnSearchAll"));
            Assert.Equal(Songs.Length, all.Length);
            Assert.StartsWith("1. ABBA  Dancing Queen", all[0]);
        }

        [Fact]
        public void Favorite_StarSwitchesImageIsListedAndSaved()
        {
            // With no favorites saved, the favorites button only toasts and the page does not
            // change.
            Assert.Contains("toast: No Favorites To Show", Do("tap BtnShowFavoritesPage"));

            // Row 2 of the all-songs list is ABBA Waterloo, and tapping its star fills it.
            string screen = Do("tap BtnSearchAll", "tap Favorite 2");
            Assert.Contains("2. ABBA  Waterloo  (SongRequest: request.png)  (Lyrics: lyrics.png)  (Favorite: favorite_filled.png)", screen);

            // The new favorite appears on the favorites page and is already written to the
            // settings file.
            string favorites = Rows(Do("back", "tap BtnShowFavoritesPage")).Single();
            Assert.StartsWith("1. ABBA  Waterloo", favorites);
            var saved = ProtobufHelpers.ReadSerializedFile<CustomUserSettings>(Globals.DefaultCustomerUserSettingsDbPath);
            Assert.Equal("Waterloo", saved.Favorites.Single().Title);

            // On the favorites page Waterloo is row 1. Tapping its star again empties both the
            // star and the saved list.
            Assert.Contains("(Favorite: favorite_empty.png)", Do("tap Favorite 1"));
            Assert.Empty(ProtobufHelpers.ReadSerializedFile<CustomUserSettings>(Globals.DefaultCustomerUserSettingsDbPath).Favorites);
        }

        [Fact]
        public void SongRequest_PostsSingersRequestOrRefusesEmptyName()
        {
            Do("tap BtnSearchAll");

            // A bare ok answers with the prompt's initial value, which is empty before any name is
            // saved; cancel answers null. Both answers are refused with the same error toast.
            // Split counts the toasts: two occurrences give three pieces, hence Length - 1.
            string refused = Do("tap SongRequest 2", "ok") + Do("tap SongRequest 2", "cancel");
            Assert.Equal(2, refused.Split("toast (error): Please Enter a Valid Singer Name").Length - 1);

            // The server writes to the same captured console. The UI thread keeps running this
            // command until the handler's post has finished, so the server's request line is part
            // of this output.
            string sent = Do("tap SongRequest 2", "ok Kim");
            Assert.Contains("prompt: Song Request: Singer's Name? []", sent);
            Assert.Contains("song request: show pub, singer Kim: ABBA - Waterloo", sent);
            Assert.Contains("toast: Song Request Sent!", sent);
            Assert.DoesNotContain("song request:", refused);

            // The next prompt offers Kim as its initial value, and the name is also kept in the
            // saved settings.
            Assert.Contains("prompt: Song Request: Singer's Name? [Kim]", Do("tap SongRequest 1", "cancel"));
            Assert.Equal("Kim", ProtobufHelpers.ReadSerializedFile<CustomUserSettings>(Globals.DefaultCustomerUserSettingsDbPath).ShowRequestName);
        }

        [Fact]
        public void SongRequest_ServerDown_ToastsError()
        {
            // With the listener closed the post fails, so the app toasts an error.
            Server.Stop();

            string screen = Do("tap BtnSearchAll", "tap SongRequest 1", "ok Kim");

            Assert.Contains("toast (error): Song Request ERROR!", screen);
            // Starts a new server on the same port, so Dispose stops a running one.
            StartServer();
        }

        [Fact]
        public void LyricsAndLinks_OpenTheirWebPages()
        {
            // Row 3 is Elton John & Kiki Dee. The lyrics page's web view opens the link Search
            // builds for that song, which the test rebuilds here with an empty disc id.
            string lyrics = Do("tap BtnSearchAll", "tap Lyrics 3");
            Assert.Contains("Lyrics:", lyrics);
            Assert.Contains("web page: " + Search.GetGoogleLyricsLink(new OnlineSong("", "Elton John & Kiki Dee", "Don't Go Breaking My Heart")), lyrics);

            // Each back press pops one page. The two taps therefore reach link labels on different
            // pages, each opening its own site.
            Assert.Contains("web page: http://www.songbook-site.example", Do("back", "tap LblWebsiteLink"));
            Assert.Contains("web page: http://www.tunecatalog.example", Do("back", "back", "tap LblWebsiteLink"));
        }

        [Fact]
        public void ClearAndBack_EmptyTheFieldAndReturn()
        {
            // The clear button empties the field, and the page stays on screen.
            Assert.Contains("[entrySearchText: ]", Do("type entrySearchText abba", "tap ClearEntryField"));

            Do("type entrySearchText abba", "tap BtnSearch");
            // Going back from the results shows the search page again, with its field emptied.
            string screen = Do("back");
            Assert.IsType<SearchPage>(Screen.CurrentPage);
            Assert.Contains("[entrySearchText: ]", screen);

            Do("back");
            Assert.IsType<MainPage>(Screen.CurrentPage);
        }
    }
}
