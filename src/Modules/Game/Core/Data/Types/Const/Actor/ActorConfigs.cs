/*
 * Actor constants are kept as static readonly fields; C# cannot declare a Vector3 as const.
 */
using UnityEngine;

namespace Modules.Game.Core.Data.Types.Const.Actor
{
    public class ActorConfigs
    {
        public static readonly float RemoveActorsPerFramePercent = 0.1f;
        public static readonly Vector3 RemoveActorsTempPosition = new Vector3(100f, 100f, 0f);
    }
}
