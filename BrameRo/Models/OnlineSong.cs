/*
 * Represents a song record as stored in the downloaded database. Protobuf serializes it through
 * its private fields, so the properties only wrap them. It also supplies a favorite-state icon for
 * display.
 */
using System;
using ProtoBuf;
using Xamarin.Forms;

namespace BrameRo.Models
{
    [ProtoContract]
    
    [Serializable]
    public class OnlineSong
    {
        /// <summary>
        /// Member numbers 1 to 3 must match the numbers used in the database file being read.
        /// </summary>
        [ProtoMember(1)]
        private string discID = string.Empty;

        [ProtoMember(2)]
        private string title = string.Empty;

        [ProtoMember(3)]
        private string artist = string.Empty;

        public OnlineSong()
        {
        }

        public OnlineSong(string discid, string artist, string title)
        {
            DiscID = discid;
            Artist = artist;
            Title = title;
        }

        public string DiscID
        {
            get => discID;
            set => discID = value;
        }

        public string Artist
        {
            get => artist;
            set => artist = value;
        }

        public string Title
        {
            get => title;
            set => title = value;
        }

        /// <summary>
        /// Recomputed on every read by searching the favorites list, so the icon follows the
        /// current favorites without a stored flag.
        /// </summary>
        public ImageSource IsFavoriteImage
        {
            get
            {
                if (Favorite.IsFavorite(this))
                {
                    return ImageSource.FromFile("favorite_filled.png");
                }
                else
                {
                    return ImageSource.FromFile("favorite_empty.png");
                }
            }
        }
    }
}
