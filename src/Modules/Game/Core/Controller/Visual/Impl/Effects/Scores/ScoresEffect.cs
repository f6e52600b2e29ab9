/*
 * Floating score effect. Setup stores the score value and color, then passes the position to the
 * base Setup. SetupEffect fetches a PowerText actor for that color, writes the score into it and
 * makes it the shared _effectActor. Release clears the typed text reference.
 */
using System.Globalization;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Text;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Scores
{
    public class ScoresEffect : EffectAnimation
    {
        #region Fields

        PowerText _scoresActor;
        int _scores;
        int _color;

        #endregion Fields

        #region Constructors

        public ScoresEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        public void Setup(int scores, int color, Vector3 position)
        {
            _scores = scores;
            _color = color;

            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _scoresActor = _actorProviderService.GetScoresText(_color);
            // Formatted with the invariant culture so the text, including any minus sign, does not
            // depend on the device locale; 1500 becomes "1500".
            _scoresActor.SetText(_scores.ToString(CultureInfo.InvariantCulture));
            _effectActor = _scoresActor;
        }

        protected override void Release()
        {
            _scoresActor = null;

            base.Release();
        }

        #endregion Methods
    }
}
