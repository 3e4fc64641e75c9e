/*
 * Checks the app's search and favorite helpers directly, without starting the app. The constructor
 * runs after the base one has emptied Globals.SongList and fills it from the base class's song
 * lines, with empty disc ids. Found turns Search.SearchList back into the same "Artist|Title"
 * form, so results compare directly with those lines.
 */
using System.IO;
using System.Linq;
using BrameRo.Helpers;
using BrameRo.Models;
using Xunit;

namespace BrameRo.Tests
{
    public class RulesTests : PhoneTest
    {
        static string[] Found() => Search.SearchList.Select(s => s.Artist + "|" + s.Title).ToArray();

        public RulesTests()
        {
            Globals.SongList = Songs.Select(line => line.Split('|')).Select(p => new OnlineSong("", p[0], p[1])).ToList();
        }

        [Fact]
        public void SearchDB_FindsEveryWordInArtistTitleOrEitherSorted()
        {
            // By artist, queen matches both Queen artists but not ABBA's Dancing Queen, where
            // queen is only in the title.
            Search.SearchDB("queen", SearchBy.Artist);
            Assert.Equal(new[] { "Queen|Bohemian Rhapsody", "Queen and David Bowie|Under Pressure" }, Found());

            // Every word must match, and queen and dancing occur together only in Dancing Queen's
            // title.
            Search.SearchDB("queen dancing", SearchBy.Title);
            Assert.Equal(new[] { "ABBA|Dancing Queen" }, Found());

            // With Both, each word may match in either the artist or the title, and case is
            // ignored: abba matches the artist and queen the title.
            Search.SearchDB("abba QUEEN", SearchBy.Both);
            Assert.Equal(new[] { "ABBA|Dancing Queen" }, Found());

            // Both over queen finds three songs, sorted by artist, so ABBA comes first.
            Search.SearchDB("queen", SearchBy.Both);
            Assert.Equal(new[] { "ABBA|Dancing Queen", "Queen|Bohemian Rhapsody", "Queen and David Bowie|Under Pressure" }, Found());

            // A term of blanks only finds nothing.
            Search.SearchDB("  ", SearchBy.Both);
            Assert.Empty(Found());
        }

        [Fact]
        public void SearchDB_ListsDuetsAllAndFavorites()
        {
            // The text is ignored for duets, as it is for the all-songs list.
            Search.SearchDB("", SearchBy.Duets);
            Assert.Equal(new[] { "Elton John & Kiki Dee|Don't Go Breaking My Heart", "Queen and David Bowie|Under Pressure" }, Found());

            Search.SearchDB("", SearchBy.All);
            Assert.Equal(Songs.OrderBy(s => s.Split('|')[0]).ThenBy(s => s.Split('|')[1]), Found());

            // Favorites come from the settings, not the song list. They are sorted, and each
            // carries the disc id FAV.
            Globals.CustomUserSettings.Favorites.Add(new Favorite { Artist = "Queen", Title = "Bohemian Rhapsody" });
            Globals.CustomUserSettings.Favorites.Add(new Favorite { Artist = "ABBA", Title = "Waterloo" });
            Search.SearchDB("", SearchBy.Favorites);
            Assert.Equal(new[] { "ABBA|Waterloo", "Queen|Bohemian Rhapsody" }, Found());
            Assert.All(Search.SearchList, s => Assert.Equal("FAV", s.DiscID));
        }

        [Fact]
        public void Favorite_AddFindAndRemoveIgnoreCaseAndAreSaved()
        {
            // The base constructor only names the save folder, so it is created here before
            // AddFavorite writes the settings file.
            Directory.CreateDirectory(Globals.DefaultSaveDirectory);
            Favorite.AddFavorite(new OnlineSong("", "ABBA", "Waterloo"));

            // Matching ignores case in both artist and title.
            Assert.True(Favorite.IsFavorite(new OnlineSong("", "abba", "WATERLOO")));
            Assert.False(Favorite.IsFavorite(new OnlineSong("", "ABBA", "Dancing Queen")));
            var saved = ProtobufHelpers.ReadSerializedFile<CustomUserSettings>(Globals.DefaultCustomerUserSettingsDbPath);
            Assert.Equal("Waterloo", Assert.Single(saved.Favorites).Title);

            // Removal also ignores case, returns true, and rewrites the saved file.
            Assert.True(Favorite.RemoveFavorite(new OnlineSong("", "Abba", "waterloo")));
            Assert.Empty(Globals.CustomUserSettings.Favorites);
            Assert.Empty(ProtobufHelpers.ReadSerializedFile<CustomUserSettings>(Globals.DefaultCustomerUserSettingsDbPath).Favorites);
        }
    }
}
