/*
 * Gives the shape of the JSON upload-date record that is compared to pick the newer database.
 */
using System;

namespace BrameRo.Models
{
    public class DBInfo
    {
        public string HostIdentifier { get; set; }

        public DateTime UploadDate { get; set; }

        public DBInfo()
        {
        }
    }
}
