/*
 * Groups the action units and cursor units of one change step with a point value. score and
 * totalScore combine numberPoints, the numberIteration multiplier and points from the units.
 * findChainPackages collects the packages chained from the units, and findUnitByPosition looks up
 * a unit by element or substrate position. Both constructors create the two unit lists, which
 * score and the lookups expect to exist.
 */
namespace m3core.v3.cmp {
    using System;
    using System.Collections.Generic;

    using m3core.v3.api;
    using m3core.v3.type;
    using m3core.v3.cmp;

    /// <summary>
    /// Пакет инструкций. По факту - шаг изменения.
    /// </summary>
    public class Package : IPackage {

        public Int32 numberPoints;
        public int colorMatch;
        public TypeMatchShape typeMatch;

        public int packageIndex { get; set; }

        private int _numberIteration;
        public int numberIteration {
            get {
                // A stored 0 reads back as 1, so the multiplier is never 0; the first read also
                // writes that 1 into the field.
                if (_numberIteration == 0) {
                    _numberIteration = 1;
                }
                return _numberIteration;
            }
            set { _numberIteration = value; }
        }

        public int score {
            get {
                int _score = 0;
                
                for (int i = 0; i < packageUnits.Count; i++)
                {
                    
                        _score += packageUnits[i].getSubstratePoint();

                }
               

                // Example: 10 points, 3 iterations and substrate points of 2 and 3 give 10 * 3 + 5
                // = 35.
                return numberPoints * numberIteration+_score;
            }
        }

        public TypeContext typeContext { get; set; }

        public TypeActionPackage typePackage { get; set; }

        public TypePower typePower { get; set; }

        public PackageState packageState { get; set; }

        public List<ActionUnit> packageUnits;

        public List<CursorUnit> cursorsUnits;

        public ActionUnit parent;

        public Package() {

            packageUnits = new List<ActionUnit>();
            cursorsUnits = new List<CursorUnit>();
        }

        public Package(int numberIteration) {

            this.numberIteration = numberIteration;
            packageUnits = new List<ActionUnit>();
            cursorsUnits = new List<CursorUnit>();
        }

        public int totalScore
        {
            get
            {
                // Positive points give the same result as score.
                if (numberPoints > 0)
                {
                    int _score = 0;

                    for (int i = 0; i < packageUnits.Count; i++)
                    {

                        _score += packageUnits[i].getSubstratePoint();

                    }


                    return numberPoints * numberIteration + _score;
                }
                else if (numberPoints == 0 && packageUnits != null && packageUnits.Count > 0)
                {
                    // With zero own points, the sum of the unit scores is used instead of
                    // substrate points.
                    int _score = 0;
                    for (int i = 0; i < packageUnits.Count; i++)
                    {
                        _score += packageUnits[i].score;

                    }
                    return _score;
                }
                else
                {
                    // Reached for negative points, or for zero points with no units, which gives
                    // 0.
                    return numberPoints * numberIteration;
                }
               

              
            }
        }
        // Исходный пакет для модификации
        public Package preModification;

        /// <summary>
        /// Метод проверяет пакет если у него цепочка.
        /// Цепочка это связанные действия
        /// </summary>
        /// <returns> в случае если есть цепочка рассчывается на действие.
        /// Поле chain хранит ссылку на пакет с след действием
        /// </returns>
        public List<Package> findChainPackages() {
            List<Package> result = new List<Package>();
            foreach (ActionUnit unit in packageUnits) {
                if(unit.chain != null) {
                    result.Add(unit.chain);
                }
            }
            if(result.Count > 0) {
                return result;
            }
            // When no unit has a chain, this returns null, not an empty list.
            return null;
        }

        /// <summary>
        /// Поиск юнита по позиции
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public ActionUnit findUnitByPosition(PVector2 position) {
            
            foreach (ActionUnit unit in packageUnits) {
             
                // Within each unit, the element position is checked before the substrate position,
                // and the first matching unit in list order wins.
                if(unit.element!=null&&unit.element.position.Equals(position)) {
                    return unit;
                }

                if (unit.actionSubstrate != null && unit.actionSubstrate.substrate.position.Equals(position))
                {
                    return unit;
                }
            }
            return null;
        }
    }
}
