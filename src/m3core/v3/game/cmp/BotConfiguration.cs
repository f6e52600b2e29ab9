/*
 * Chooses one move for an automated player from a set of candidate steps. The configuration
 * entries are tried in priority order, and the first entry that accepts any step decides. When
 * several steps pass, a tie-break picks one: the most target changes, the most blockers (of one
 * type or overall), or the largest cluster booster. When no entry accepts a step, the search walks
 * outward from the field's input tiles along their links and takes the first step touching a
 * reached tile.
 */
using System;
using System.Collections.Generic;
using m3core.v3.api;

namespace m3core.v3.game.cmp {
        
    public class BotConfiguration {
                
        /// <summary>
        /// Kept in the same order as the constructor's strings, which is the order findOneBestStep
        /// tries them.
        /// </summary>
        private BotConfigItem[] configs;
                
        public BotConfiguration ( string[] configs ) {
            this.configs = new BotConfigItem [configs.Length];
            for ( int i = 0; i < configs.Length; i ++ ) {
                this.configs [ i ] = new BotConfigItem ( configs [ i ] );
            }
        }
                
        /// <summary>
        /// If configs is empty or none accepts a step, control falls straight through to
        /// findStepNearEndField.
        /// </summary>
        public StepMatchInfo findOneBestStep ( StepMatchInfo[] steps, CoreLogic core ) {
            for ( int i = 0; i < configs.Length; i ++ ) {
                List<StepMatchInfo> stepMatch = findStepByMask ( configs [ i ], steps );
                // findStepByMask gives null, not an empty list, when nothing matches, so this
                // moves on to the next entry.
                if ( stepMatch == null ) continue;
                if ( stepMatch.Count == 1 ) return stepMatch [ 0 ];                        
                return findMaxStepMatch ( configs [ i ], stepMatch );
            }
            return findStepNearEndField ( steps, core );
        }
        
        /// <summary>
        /// Walks all input tiles forward in lockstep, one link per round, and returns the first
        /// step containing a reached tile.
        /// </summary>
        private StepMatchInfo findStepNearEndField ( StepMatchInfo[] steps, CoreLogic core ) {
            List<ITile> tiles = core.field.getInputTiles();
            // Chosen only as the result for the case where every chain has ended without touching
            // a step.
            StepMatchInfo step = steps [ new System.Random ().Next ( 0, steps.Length ) ];
            while ( true ) {
                bool isNull = true;
                for ( int i = 0; i < tiles.Count; i++ ) {
                    if ( tiles [ i ] != null ) {
                        isNull = false;
                        break;
                    }
                }
                if ( isNull ) return step;            
                // Tiles are checked in list order, and for each tile the first step containing it
                // wins.
                for ( int i = 0; i < tiles.Count; i ++ ) {
                    if ( tiles [ i ] == null ) continue;                  
                    bool isFound = false;
                    for ( int j = 0; j < steps.Length; j ++ ) {
                        if ( steps [ j ].hasPoint ( tiles [ i ].position ) ) {
                            step = steps [ j ];
                            isFound = true;
                            break;
                        }
                    }           
                    if ( isFound ) return step;
                }
                // Advances each chain by one tile, preferring the main link over a portal link; a
                // tile with neither ends its chain as null.
                for ( int i = 0; i < tiles.Count; i ++ ) {
                    if ( tiles [ i ] == null ) continue;      
                    ITileLink<ITile> link = tiles [ i ].findMainLink();
                    if ( link != null ) { tiles [ i ] = link.tile; continue; }
                    link = tiles [ i ].findPortalLink();
                    if ( link != null ) { tiles [ i ] = link.linkPortal; continue; }
                    tiles [ i ] = null;
                }                
            }
        }
                
        private StepMatchInfo findMaxStepMatch ( BotConfigItem config, List<StepMatchInfo> stepMatch ) {
            StepMatchInfo maxStepMatch = stepMatch [ 0 ];
            // Each scan uses a strict comparison, so on ties the earliest step in the list is
            // kept.
            if ( config.isChangeTarget ) {
                for ( int i = 1; i < stepMatch.Count; i ++ ) {
                    if ( maxStepMatch.numberChangeTarget < stepMatch [ i ].numberChangeTarget ) {
                        maxStepMatch = stepMatch [ i ];
                    }
                }
                return maxStepMatch;
            } else if ( config.isRemoveBlocker ) {                
                // A specific blocker flag narrows the comparison to that element type; otherwise
                // the general maximum below is used.
                if ( config.isRemoveBlockerRock ) {
                    return findMaxBlockerByType ( stepMatch, type.TypeElement.STONE );
                } else if ( config.isRemoveBlockerCage ) {
                    return findMaxBlockerByType ( stepMatch, type.TypeElement.LOCKED );
                } else if ( config.isRemoveBlockerSand ) {
                    return findMaxBlockerByType ( stepMatch, type.TypeElement.FREEZE );
                } else if ( config.isRemoveBlockerPlague ) {
                    return findMaxBlockerByType ( stepMatch, type.TypeElement.PLAGUE );
                }
                int id = 0;
                int max = stepMatch [ 0 ].getMaxBlocker ();
                for ( int i = 1; i < stepMatch.Count; i ++ ) {
                    int m = stepMatch [ i ].getMaxBlocker ();
                    if ( max < m ) {
                        id = i;
                        max = m;
                    }
                }
                return stepMatch [ id ];
            } else {
                // Starting size at 0 means a step is only picked when its cluster size is
                // positive.
                int size = 0;
                int id = -1;
                for ( int i = 0; i < stepMatch.Count; i ++ ) {
                    if ( stepMatch [ i ].isClusterBooster == false ) continue;
                    if ( size < stepMatch [ i ].sizeCluster ) {
                        id = i;
                        size = stepMatch [ i ].sizeCluster;
                    }
                }    
                // Example: booster sizes 2 and 4 give size 4, so that step is returned; if the
                // largest is 2, a random step is taken instead.
                if ( size > 2 ) return stepMatch [ id ];                
                return stepMatch [ new System.Random ().Next ( 0, stepMatch.Count ) ];
            }
        }
                
        private StepMatchInfo findMaxBlockerByType ( List<StepMatchInfo> steps, m3core.v3.type.TypeElement type ) {
            StepMatchInfo stepMatch = steps [ 0 ];
            for ( int i = 1; i < steps.Count; i ++ ) {
                // Compares the blocker count each step records under the given type.
                if ( stepMatch.numberBlockers [ type ] < steps [ i ].numberBlockers [ type ] ) {
                  stepMatch = steps [ i ];
                }
            }
            return stepMatch;
        }
        
        /// <summary>
        /// Keeps the steps' original order, which later tie-breaks rely on.
        /// </summary>
        private List<StepMatchInfo> findStepByMask ( BotConfigItem config, StepMatchInfo[] steps ) {
            List<StepMatchInfo> res = null;           
            for ( int i = 0; i < steps.Length; i ++ ) {
                if ( config.isValidStepMatch ( steps [ i ] ) ) {
                    if ( res == null ) {
                        res = new List<StepMatchInfo> ();
                    }
                    res.Add ( steps [ i ] );
                }
            }
            return res;
        }
    }
}
