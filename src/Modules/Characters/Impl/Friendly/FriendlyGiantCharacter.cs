/*
 * Drives the giant's animations through FriendlyGiantAnimator by sending clip numbers and
 * triggers. The random variants keep the last choice and step to the next index when a roll
 * repeats it. Once SetupCurwedZ has supplied a camera, Update moves the model vertically each
 * frame according to its z distance from that camera. The result looks like a curved world while
 * the map scrolls.
 */
using Modules.Characters.Base;
using UnityEngine;

namespace Modules.Characters.Impl.Friendly {
public class FriendlyGiantCharacter : CharacterBase {

    /// <summary>
    /// Clip numbers written to the animator's integer parameters. Each group counts from zero.
    /// </summary>
    public const int Idle1Breathing = 0;
    public const int Idle2LooksAround = 1;
    public const int Idle3LegScraping = 2;

    public const int Waiting1Hear = 0;
    public const int Waiting2StrokeHair = 1;
    public const int Waiting3EarMoving = 2;
    public const int Waiting5ScratchNose = 3;
    public const int Waiting6SophieNodding = 4;
    public const int Waiting7PointsToBoard = 5;

    public const int Joy1Joy = 0;
    public const int Joy2GiveThumsUp = 1;
    public const int Joy3SophieSpin = 2;

    public const int JoyBlast1Wonder = 0;
    public const int JoyBlast2Falls = 1;

    /// <summary>
    /// PlayWaitingsRandom rolls among this many choices and maps them to three of the six waiting
    /// clips.
    /// </summary>
    private const int NumRandomWaitings = 3;
    private const int NumJoys = 3;
    private const int NumJoyBlast = 2;

    [SerializeField]
    private FriendlyGiantAnimator _characterAnimator;

    /// <summary>
    /// Last choices used to avoid an immediate repeat. All start at 0.
    /// </summary>
    private int _prevWaiting;
    private int _prevJoy;
    private int _prevJoyBlast;

    // CurwedZ
    private Camera _scrollCamera;
    private Vector3 _storedPos;
    /// <summary>
    /// Curvature factor. It is read only after SetupCurwedZ has set a camera, so -1 stays unused
    /// until then.
    /// </summary>
    private float _bend = -1;

    public FriendlyGiantAnimator GetCharacterAnimator() {
        return _characterAnimator;
    }

    /// <summary>
    /// Takes the current position as the fixed base. From then on Update rebuilds the position from
    /// it every frame, so any other movement of this transform is overwritten.
    /// </summary>
    public void SetupCurwedZ(Camera mapCamera, float bend) {
        _scrollCamera = mapCamera;
        _storedPos = _cachedTransform.position;
        _bend = bend;
    }


    // Actions
    public void PlayIdle(int number) {
        _characterAnimator.PlayInteger(FriendlyGiantAnimator.IdleParam, number);
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.IdlesTrigger);
    }

    public void PlayWaitingsRandom() {
        // A roll equal to the previous value moves to the next index and wraps from the last to 0,
        // so a roll of 2 becomes 0. The switch then turns indexes 0, 1 and 2 into Waiting1Hear,
        // Waiting3EarMoving and Waiting5ScratchNose.
        int num = Random.Range(0, NumRandomWaitings);
        if (num == _prevWaiting) {
            num = num < NumRandomWaitings - 1 ? num + 1 : 0;
        }

        switch(num) {
            case 0:
                num = Waiting1Hear;
                break;
            case 1:
                num = Waiting3EarMoving;
                break;
            case 2:
                num = Waiting5ScratchNose;
                break;
        }

        PlayWaiting(num);
    }

    public void PlayWaiting(int number) {
        _prevWaiting = number;

        _characterAnimator.PlayInteger(FriendlyGiantAnimator.WaitingParam, number);
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.WaitingsTrigger);
    }

    public void PlayJoysRandom() {
        // With a previous value of 1, a roll of 1 becomes 2. The index is stored here, so calling
        // PlayJoy directly leaves _prevJoy unchanged.
        int num = Random.Range(0, NumJoys);
        if (num == _prevJoy) {
            num = num < NumJoys - 1 ? num + 1 : 0;
        }
        _prevJoy = num;
        PlayJoy(num);
    }

    public void PlayJoy(int number) {
        _characterAnimator.PlayInteger(FriendlyGiantAnimator.JoyParam, number);
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.JoysTrigger);
    }

    public void PlayJoyBlastsRandom() {
        // With only two choices, a roll equal to the previous value flips 0 to 1 or 1 to 0, so
        // consecutive random calls always alternate.
        int num = Random.Range(0, NumJoyBlast);
        if (num == _prevJoyBlast) {
            num = num < NumJoyBlast - 1 ? num + 1 : 0;
        }

        PlayJoyBlast(num);
    }

    public void PlayJoyBlast(int number) {
        _prevJoyBlast = number;

        _characterAnimator.PlayInteger(FriendlyGiantAnimator.JoyBlastParam, number);
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.JoysBlastTrigger);
    }

    public void PlayVictory() {
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.VictoryTrigger);
    }

    public void PlayLoose() {
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.LooseTrigger);
    }

    public void PlaySnozzcumber() {
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.SnozzcumberTrigger);
    }

    public void PlayFrobscottle() {
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.FrobscottleTrigger);
    }

    public void PlayDW1DreamCatch() {
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.DW1DreamCatchTrigger);
    }

    public void PlayVictoryHighFive() {
        _characterAnimator.PlayTrigger(FriendlyGiantAnimator.VictoryHighFiveTrigger);
    }

    private void Update() {
        if (_scrollCamera == null) {
            return;
        }

        // dy grows with the square of the z distance. With bend -1 and dz 20, dy = -1 × 400 ×
        // 0.001 = -0.4, so the model sits 0.4 below its stored height. It sits at that height only
        // when level with the camera.
        var dz = _storedPos.z - _scrollCamera.transform.position.z;
        var dy = _bend * dz * dz * 0.001f;

        transform.position = new Vector3(
            _storedPos.x,
            _storedPos.y + dy,
            _storedPos.z);
    }
}
}
