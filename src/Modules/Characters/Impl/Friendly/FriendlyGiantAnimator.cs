/*
 * Wraps the character's Animator, whose field is filled only after the base Initialize, with
 * hashes precomputed once for clip-selecting integer parameters and for triggers. A clip group
 * plays by setting its integer to a clip number and then firing the group trigger. The two Event
 * methods are public and parameterless, and each runs its stored callback if one was set. Setting
 * a callback replaces the previous one, and setting null disables it.
 */
using System;
using Modules.Characters.Base;
using UnityEngine;

namespace Modules.Characters.Impl.Friendly {
public class FriendlyGiantAnimator : CharacterAnimatorBase {
    /// <summary>
    /// Integer parameters that choose which clip plays inside a group, hashed once so calls avoid
    /// string lookups.
    /// </summary>
    public static readonly int IdleParam = Animator.StringToHash("IdleClipID");
    public static readonly int WaitingParam = Animator.StringToHash("WaitingClipID");
    public static readonly int JoyParam = Animator.StringToHash("JoyClipID");
    public static readonly int JoyBlastParam = Animator.StringToHash("BlastClipID");

    /// <summary>
    /// Triggers that start a group or a single reaction, used through PlayTrigger.
    /// </summary>
    public static readonly int IdlesTrigger = Animator.StringToHash("Idles");
    public static readonly int WaitingsTrigger = Animator.StringToHash("Waitings");
    public static readonly int JoysTrigger = Animator.StringToHash("Joys");
    public static readonly int JoysBlastTrigger = Animator.StringToHash("JoyBlast");
    public static readonly int VictoryTrigger = Animator.StringToHash("Victory");
    public static readonly int LooseTrigger = Animator.StringToHash("Loose");
    public static readonly int SnozzcumberTrigger = Animator.StringToHash("Snozzcumber");
    public static readonly int FrobscottleTrigger = Animator.StringToHash("Frobscottle");
    public static readonly int DW1DreamCatchTrigger = Animator.StringToHash("VictotyCatch");
    public static readonly int VictoryHighFiveTrigger = Animator.StringToHash("VictoryHighFive");

    private Action _snozzcumberActionCallback;
    private Action _frobscottleActionCallback;

    public void SetSnozzcumberActionCallback(Action callback) {
        _snozzcumberActionCallback = callback;
    }

    public void SetFrobscottleActionCallback(Action callback) {
        _frobscottleActionCallback = callback;
    }

    /// <summary>
    /// Jumps straight to an Animator state by its hash instead of going through parameters and
    /// triggers.
    /// </summary>
    public void Play(int stateHash) {
        _animator.Play(stateHash);
    }

    public void PlayTrigger(int triggerHash) {
        _animator.SetTrigger(triggerHash);
    }

    public void PlayInteger(int integerHash, int value) {
        _animator.SetInteger(integerHash, value);
    }


    public void EventFrobscottlePowerUpApply() {
        if (_frobscottleActionCallback != null) {
            _frobscottleActionCallback();
        }
    }

    public void EventSnozzcumberPowerUpApply() {
        if (_snozzcumberActionCallback != null) {
            _snozzcumberActionCallback();
        }
    }
}
}
