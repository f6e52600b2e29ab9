/*
 * Serializable counters for the kinds of matches seen during a step. setStepMatch increments them
 * from a StepMatchInfo, and reset zeroes every counter, including the ones setStepMatch never
 * touches.
 */
using System;

namespace m3core.v3.game.cmp
{
    [System.Serializable]
    public class GameDataOfStep
    {
        public int numberComboBooster = 0;
        public int numberMatchToBooster = 0;
        public int numberMatchWithBooster = 0;
        public int numberMatchToTarget = 0;
        public int numberMatchEmpty = 0;
        public int numberPowerUp = 0;
        public int numberCompelledMatchEmpty = 0;

        public GameDataOfStep()
        {
        }

        public  void reset()
        {
            numberComboBooster = 0;
            numberMatchToBooster = 0;
            numberMatchWithBooster = 0;
            numberMatchToTarget = 0;
            numberMatchEmpty = 0;
            numberPowerUp = 0;
            numberCompelledMatchEmpty = 0;
        }

        /// <summary>
        /// A combo counts only as a combo booster. A non-combo match can raise both the
        /// booster-match counter and the with-booster counter. A target change is counted in either
        /// case.
        /// </summary>
        public void setStepMatch(StepMatchInfo step)
        {
            if (step.isCombo)
                numberComboBooster++;
            else
            {
                if (step.isMatchOfBooster)
                    numberMatchToBooster++;

                if (step.isHaveBooster || step.isSuperBooster)
                    numberMatchWithBooster++;
            }
        
            if (step.isChangeTarget)
                numberMatchToTarget++;
        }

    }
}
