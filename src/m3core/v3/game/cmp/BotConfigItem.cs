/*
 * Parses a bot strategy string into flags and checks a StepMatchInfo against them. The constructor
 * splits the string on underscores, and each known token sets one or two flags. isValidStepMatch
 * then requires every set flag to be matched by the step, while unset flags demand nothing.
 * Blocker tokens such as Rck also switch on isRemoveBlocker, so the step must remove blockers and
 * include each named blocker type.
 */
using m3core.v3.api;
using m3core.v3.type;
using System;

namespace m3core.v3.game.cmp
{
    public class BotConfigItem
    {
        public BotConfigItem() { }

        public BotConfigItem(String config) 
        {
            // Example: "Rck_WhB" sets isRemoveBlocker, isRemoveBlockerRock and isHaveBooster.
            // Empty or unknown tokens change nothing.
            String[] s = config.Split('_');
            for (int i = 0; i < s.Length; ++i)
            {
                this.defineParameter(s[i]);
            }
        }

        /// <summary>
        /// Token spellings for strategy strings, compared by defineParameter.
        /// </summary>
        private const String MATCH = "MATCH";

        private const String COMBO = "COMBO";

        private const String REMOVE_BLOCKERS = "Rb";

        private const String MATCH_OF_BOOSTER = "CrB";

        private const String MATCH_WITH_BOOSTER = "WhB";

        private const String CHANGE_TARGET = "Tr";

        private const String MATCH_OF_SUPERBOOSTER = "CrSB";

        private const String SUPERBOOSTER = "SB";

        private const String CLUSTERBOOSTER = "Cls";

        private const String SUPERBOOSTER_COMBO = "SbCmb";

        private const String SUPER_DUPER = "SBD";

        private const String HAVE_CHAIN_BOOSTER = "ChB";

        private const String BLOCKER_ROCK = "Rck";

        private const String BLOCKER_CAGE = "Cge";

        private const String BLOCKER_SAND = "Snd";

        private const String BLOCKER_PLAGUE = "Plg";

        private const String BLOCKER_STOPPER = "Spp";

        /// <summary>
        /// Requirement flags filled by defineParameter; each specific blocker token also sets
        /// isRemoveBlocker.
        /// </summary>
        public bool isCombo = false;

        public bool isHaveBooster = false;

        public bool isMatchOfBooster = false;

        public bool isChangeTarget = false;

        public bool isSuperBooster = false;

        public bool isClusterBooster = false;

        public bool isMatchOfSuperBooster = false;

        public bool isSuperBoosterCombo = false;

        public bool isSuperDuperCombo = false;

        public bool isRemoveBlocker = false;

        public bool isChainBooster = false;

        public bool isRemoveBlockerRock = false;

        public bool isRemoveBlockerCage = false;

        public bool isRemoveBlockerSand = false;

        public bool isRemoveBlockerPlague = false;

        public bool isRemoveBlockerStopper = false;

        /// <summary>
        /// Each flag is a requirement only when true, and all requirements must hold; with no flag
        /// set, any step passes. Example: with isCombo and isHaveBooster set, a combo step without
        /// a booster fails at the second check.
        /// </summary>
        public bool isValidStepMatch(StepMatchInfo stepMatch)
        {
            if (isCombo)
            {
                if (isCombo != stepMatch.isCombo)
                    return false;
            }

            if (isHaveBooster)
            {
                if (isHaveBooster != stepMatch.isHaveBooster)
                    return false;
            }

            if (isMatchOfBooster)
            {
                if (isMatchOfBooster != stepMatch.isMatchOfBooster)
                    return false;
            }

            if (isChangeTarget)
            {
                if (isChangeTarget != stepMatch.isChangeTarget)
                    return false;
            }

            if (isMatchOfSuperBooster)
            {
                if (isMatchOfSuperBooster != stepMatch.isMatchOfSuperBooster)
                    return false;
            }

            if (isSuperBooster)
            {
                if (isSuperBooster != stepMatch.isSuperBooster)
                    return false;
            }

            if (isSuperBoosterCombo)
            {
                if (isSuperBoosterCombo != stepMatch.isSuperBoosterCombo)
                    return false;
            }

            if (isSuperDuperCombo)
            {
                if (isSuperDuperCombo != stepMatch.isSuperDuperCombo)
                    return false;
            }

            if (isClusterBooster)
            {
                if (isClusterBooster != stepMatch.isClusterBooster)
                    return false;
            }

            if (isRemoveBlocker)
            {

                if (isRemoveBlocker != stepMatch.isRemoveBlocker)
                {
                    return false;
                }

                // Specific blocker checks run only inside the isRemoveBlocker branch, which every
                // blocker token turns on.
                if (isHaveSpecificBlocker())
                {
                    if(!isFindSpecificBlocker(stepMatch))
                        return false;
                }
            }

            if (isChainBooster)
            {
                if (isChainBooster != stepMatch.isChainBooster)
                    return false;
            }

            return true;
        }

        private bool isHaveSpecificBlocker()
        {
            return isRemoveBlockerRock || isRemoveBlockerCage || isRemoveBlockerSand || isRemoveBlockerPlague || isRemoveBlockerStopper;
        }

        /// <summary>
        /// Every requested blocker type must be present, not just one: "Rck_Cge" needs both STONE
        /// and LOCKED in numberBlockers.
        /// </summary>
        private bool isFindSpecificBlocker(StepMatchInfo step)
        {
            if (isRemoveBlockerRock) {
                if(!isFindSpecificBlocker(step, TypeElement.STONE))
                    return false;
            }

            if (isRemoveBlockerCage)
            {
                if(!isFindSpecificBlocker(step, TypeElement.LOCKED))
                    return false;
            }

            if (isRemoveBlockerSand)
            {
                if(!isFindSpecificBlocker(step, TypeElement.FREEZE))
                    return false;
            }

            if (isRemoveBlockerPlague)
            {
                if(!isFindSpecificBlocker(step, TypeElement.PLAGUE))
                    return false;
            }

            if (isRemoveBlockerStopper)
            {
                if(!isFindSpecificBlocker(step, TypeElement.STOPPER))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Only the key is tested, so whatever value an entry holds, its presence is enough. Types
        /// other than the five blocker types return false.
        /// </summary>
        private bool isFindSpecificBlocker(StepMatchInfo step, TypeElement type)
        {
            switch (type)
            {
                case TypeElement.STONE:

                    if (step.numberBlockers.ContainsKey(type))
                        return true;

                    break;
                case TypeElement.LOCKED:

                    if (step.numberBlockers.ContainsKey(type))
                        return true;

                    break;
                case TypeElement.FREEZE:

                    if (step.numberBlockers.ContainsKey(type))
                        return true;

                    break;
                case TypeElement.PLAGUE:

                    if (step.numberBlockers.ContainsKey(type))
                        return true;

                    break;
                case TypeElement.STOPPER:

                    if (step.numberBlockers.ContainsKey(type))
                        return true;

                    break;
            }

            return false;
        }
        
        /// <summary>
        /// Maps one token to its flags; the comparison is exact and case-sensitive, so "rck" sets
        /// nothing.
        /// </summary>
        private void defineParameter(String args) 
        {
            switch(args)
            {
              case COMBO:
                this.isCombo = true;
                break;

              case REMOVE_BLOCKERS:
                this.isRemoveBlocker = true;
                break;

              case MATCH_OF_BOOSTER:
                this.isMatchOfBooster = true;
                break;

              case MATCH_WITH_BOOSTER:
                this.isHaveBooster = true;
                break;

              case CHANGE_TARGET:
                this.isChangeTarget = true;
                break;

              case MATCH_OF_SUPERBOOSTER:
                this.isMatchOfSuperBooster = true;
                break;

              case SUPERBOOSTER:
                this.isSuperBooster = true;
                break;

              case SUPERBOOSTER_COMBO:
                this.isSuperBoosterCombo = true;
                break;

              case SUPER_DUPER:
                this.isSuperDuperCombo = true;
                break;

              case CLUSTERBOOSTER:
                this.isClusterBooster = true;
                break;

              case HAVE_CHAIN_BOOSTER:
                this.isChainBooster = true;
                break;

              case BLOCKER_ROCK:
                this.isRemoveBlocker = true;
                this.isRemoveBlockerRock = true;
                break;

              case BLOCKER_CAGE:
                this.isRemoveBlocker = true;
                this.isRemoveBlockerCage = true;
                break;

              case BLOCKER_SAND:
                this.isRemoveBlocker = true;
                this.isRemoveBlockerSand = true;
                break;

              case BLOCKER_PLAGUE:
                this.isRemoveBlocker = true;
                this.isRemoveBlockerPlague = true;
                break;

              case BLOCKER_STOPPER:
                this.isRemoveBlocker = true;
                this.isRemoveBlockerStopper = true;
                break;
            }
        }
    }
}
