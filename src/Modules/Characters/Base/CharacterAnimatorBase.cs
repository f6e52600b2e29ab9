/*
 * Base for character animators: on Initialize it keeps the first Animator found on this object or
 * its children, and it drops it on Release.
 */
using Common.Tools.Behaviour;
using UnityEngine;

namespace Modules.Characters.Base {
public class CharacterAnimatorBase : CachedBehaviour {
    protected Animator _animator;

    protected override void Initialize() {
        base.Initialize();
        _animator = GetComponentInChildren<Animator>();
    }
 
    protected override void Release() {
        _animator = null;
        base.Release();
    }
}
}
