
namespace Modules.App.Services.State.Types
{
    /// <summary>
    /// None (0) is the unset value. Accept and Send give the direction of a message.
    /// </summary>
    public enum MessageActionType
    {
        None = 0,

        /// <summary>
        /// Resource message received.
        /// </summary>
        Accept = 1,

        /// <summary>
        /// Resource message sent/
        /// </summary>
        Send = 2
    }
}
