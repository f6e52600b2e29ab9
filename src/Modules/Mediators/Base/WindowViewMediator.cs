/*
 * Mediator type for windows; it inherits MediatorBase unchanged.
 */
namespace Modules.Mediators.Base
{
    public class WindowViewMediator : MediatorBase
    {
    }
}
