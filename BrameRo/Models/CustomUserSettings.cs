/*
 * Holds the user's settings, which are persisted as one gzip protobuf file at a path taken from
 * Globals.
 */
using System;
using System.Collections.Generic;
using BrameRo.Helpers;
using ProtoBuf;

namespace BrameRo.Models
{
    [ProtoContract]

    [Serializable]
    public class CustomUserSettings
    {
        /// <summary>
        /// Protobuf member numbers identify fields in saved files, so changing them breaks the
        /// mapping for existing settings files.
        /// </summary>
        [ProtoMember(1)]
        public string ShowRequestName = string.Empty;

        [ProtoMember(2)]
        public string HostIdentifier = string.Empty;

        [ProtoMember(3)]
        public List<Favorite> Favorites = new List<Favorite>();
        public CustomUserSettings()
        {

        }


        public void SaveCustomUserSettings()
        {
            ProtobufHelpers.WriteSerializedFile(this, Globals.DefaultCustomerUserSettingsDbPath);
        }
    }
}
