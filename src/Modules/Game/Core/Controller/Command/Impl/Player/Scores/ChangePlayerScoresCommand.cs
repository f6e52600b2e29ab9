/*
 * Applies a score delta, clamped at zero, and awards star thresholds newly reached. Each star
 * whose numberPoints the score meets is recorded once in the model's index list. Once every star
 * is recorded, the success flag is set and later calls skip the scan. The new score, whether a
 * star was just earned, the new indexes and the success flag are dispatched, followed by the raw
 * delta for target progress.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.Player.Scores
{
    public class ChangePlayerScoresCommand : CommandBase
    {
        public ChangePlayerScoresCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute(int deltaCount)
        {
            int scores = _gameProgressModel.PlayerScoresCount;
            scores += deltaCount;
            if (scores < 0) scores = 0;

            _gameProgressModel.PlayerScoresCount = scores;

            List<StarBorder> playerStars = _gameProgressModel.PlayerScoresStars;
            List<int> playerStarsIndexes = _gameProgressModel.PlayerScoresStarsIndexes;
            bool playerStarsSuccess = _gameProgressModel.PlayerScoresStarsSuccess;

            // Stays null when this call earns no star, so listeners get null rather than an empty
            // list.
            List<int> receivedStarsIndexes = null;

            bool receivedStars = false;

            if (!playerStarsSuccess)
            {
                for (int i = 0, iLen = playerStars.Count; i < iLen; i++)
                {
                    StarBorder star = playerStars[i];
                    // With thresholds 100, 200 and 300, a score of 250 adds indexes 0 and 1 if
                    // absent. Indexes are only added, so a later drop in score keeps stars already
                    // earned.
                    if (scores >= star.numberPoints && !playerStarsIndexes.Contains(i))
                    {
                        playerStarsIndexes.Add(i);

                        receivedStars = true;
                        
                        if (receivedStarsIndexes == null)
                            receivedStarsIndexes = new List<int>();
                        
                        receivedStarsIndexes.Add(i);
                    }
                }

                if (playerStarsIndexes.Count == playerStars.Count)
                {
                    playerStarsSuccess = true;
                    _gameProgressModel.PlayerScoresStarsSuccess = playerStarsSuccess;
                }
            }

            _playerScoresCountChangedSignal.Dispatch(scores, receivedStars, receivedStarsIndexes, playerStarsSuccess);
            _updateTargetScoresProgressSignal.Dispatch(deltaCount);
        }
    }
}
