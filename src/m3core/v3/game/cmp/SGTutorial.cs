/*
 * Describes tutorial hints. SGTutorial holds one step's runtime data. SGTutorialConfig is the
 * stored form, round-tripped through JSON with Newtonsoft; it can limit play to one power-up and
 * highlight chosen cells.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.type;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace m3core.v3.game.cmp {
    public class SGTutorial {

        public TypeTutorial type;
        public TypePower activePowerUp;
        public int numberStep;


        public GElement[] inputElements;
        public Vector3[] path;

    }

    public class SGTutorialConfig {

        public TypeTutorial type; // тип рекомендации
        public bool complete; // прочитан ли он
        public int numberStep;
        public TypePower activePowerUp; // можно применить только определённый бустер. если бустера нету то и совета дальше не будет
        public List<PVector2> inputPosition;// подсветить определённые позиции
        public List<Vector3> path; // показать клику пальцем

        /// <summary>
        /// NO_POWER means no restriction, so this returns false even when asked about NO_POWER;
        /// otherwise it is true only for an exact match.
        /// </summary>
        public bool isPowerUpTutorial(TypePower powerUp) {
            if(activePowerUp == TypePower.NO_POWER) {
                return false;
            }
            return activePowerUp == powerUp;
        }

        public bool isInputPosition(PVector2 position) {
            return isHavePosition(position, inputPosition);
        }

        /// <summary>
        /// Linear scan using PVector2.Equals. A null or empty list matches nothing, so a config
        /// without inputPosition highlights no cell.
        /// </summary>
        private bool isHavePosition(PVector2 position, List<PVector2> array) {
            if(array == null || array.Count == 0) {
                return false;
            }
            for(int i = 0; i < array.Count; i++) {
                if(array[i].Equals(position)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// JsonConvert writes the public fields, the same ones desirializeObject reads back.
        /// </summary>
        public string serializeObject() {
            return JsonConvert.SerializeObject(this);
        }

        public static SGTutorialConfig desirializeObject(string config) {
            return JsonConvert.DeserializeObject<SGTutorialConfig>(config);
        }

    }
}
