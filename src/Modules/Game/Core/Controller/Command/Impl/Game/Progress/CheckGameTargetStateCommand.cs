/*
 * Reads the level's current target state from the core provider and compares it with the state
 * cached in the game cache model, updating the cache when they differ. It announces the check with
 * the target, then passes the packages from the core process model to a still-playing, success or
 * failure signal according to the state. The target-completed and target-failed signals fire only
 * on the check where the state first changes. Later checks in the same end state repeat only the
 * completion signal.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using m3core.v3.cmp;
using m3core.v3.api;
using m3core.v3.type;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Progress
{
    // ----------------------------------------------------------------------
    // Class : CheckGameTargetStateCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class CheckGameTargetStateCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public CheckGameTargetStateCommand(GameContext gameContext) : base(gameContext)
        {
            
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            var target = _coreProviderService.GetTarget();
            var targetState = _gameCacheModel.TargetState;
            
            var state = _coreProviderService.GetTargetState();
            var hasTargetChanged = false;
            
            // The cached state makes hasTargetChanged true only on the first check that sees a new
            // state; every later check with the same state leaves it false.
            if (state != targetState)
            {
                _gameCacheModel.TargetState = state;
                hasTargetChanged = true;
            }
            
            _gameTargetStateCheckedSignal.Dispatch(target);

            
            
            var packagesPacket = _coreProcessModel.PackagesPacket;
            var packages = packagesPacket.Packages;
            
            
            
            switch (state)
            {
                case LevelState.STILL_PLAYING:
                    
                    _gameStillPlayingSignal.Dispatch(packages);
                    break;
                
                case LevelState.COMPLETE:
                case LevelState.FIREWORK:

                    // FIREWORK shares the success path with COMPLETE but also sets the fireworks
                    // flag on the game state model.
                    if (state == LevelState.FIREWORK)
                    {
                        _gameStateModel.NeedFireworks = true;
                    }
                    
                    if (hasTargetChanged)
                    {
                        _gameTargetCompletedSignal.Dispatch(target, state);
                    }
                    
                    _gameSuccessCompletionSignal.Dispatch(packages);
                    break;

                case LevelState.FAIL:
                case LevelState.NO_MORE_MOVES:
                    
                    if (hasTargetChanged)
                    {
                        _gameTargetFailedSignal.Dispatch(target, state);
                    }
                    
                    // The flag passed is the inverse of hasTargetChanged, so it is true when this
                    // failure state was already cached and is being reported again.
                    _gameFailureCompletionSignal.Dispatch(packages, !hasTargetChanged);
                    break;
            }
        }
    }
}
