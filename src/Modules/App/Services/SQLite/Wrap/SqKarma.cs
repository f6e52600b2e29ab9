/*
 * Karma change record for a seed; the auto-increment key gives every change its own row instead of
 * replacing an earlier one.
 */
using Modules.App.Services.Network;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqKarma
    {
        [global::SQLite.PrimaryKey]
        [global::SQLite.AutoIncrement]
        public int id { get; set; }

        public byte[] data { get; set; }

        public int seedId;
        public CarmaTypeChange typeChange;

        public SqKarma()
        {
        }

        public SqKarma(int seedId, CarmaTypeChange typeChange)
        {
            this.seedId = seedId;
            this.typeChange = typeChange;
        }
    }
}
