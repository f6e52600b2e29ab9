/*
 * Pairs each read-only identity value (Id, Label, Marker and a long Timestamp) with a Set method,
 * so through this interface the values change only by those calls.
 */
namespace Modules.Game.Core.Data.Objects.Entity.Api
{
    public interface IIdentifiableEntity
    {
        int Id { get; }
        int Label { get; }
        int Marker { get; }
        long Timestamp { get; }

        void SetId(int id);
        void SetLabel(int label);
        void SetMarker(int marker);
        void SetTimestamp(long timestamp);
    }
}
