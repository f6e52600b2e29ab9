/*
 * Empty base type for characters, adding nothing to CachedBehaviour.
 */
using Common.Tools.Behaviour;

namespace Modules.Characters.Base {
public class CharacterBase : CachedBehaviour {
}
}
