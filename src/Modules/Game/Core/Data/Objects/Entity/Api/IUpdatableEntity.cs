/*
 * Declares the Update, LateUpdate and FixedUpdate hooks, named after Unity's update phases.
 */
namespace Modules.Game.Core.Data.Objects.Entity.Api
{
    public interface IUpdatableEntity
    {
        void Update();
        void LateUpdate();
        void FixedUpdate();
    }
}
