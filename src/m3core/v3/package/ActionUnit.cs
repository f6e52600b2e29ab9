using System.Collections.Generic;

using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.cmp {
  /// <summary>
  /// One recorded change for animation and scoring: an element, a substrate, or both.
  /// </summary>
  public class ActionUnit {
    public bool isChangeRecipeTarget = false;   // Произошло изменение рецепта
    public bool isImpactAction = false;         // Действие тянет за собой еще какие-либо действия, пакет который, взорвался и тд.

    // DeletionMatch
    public int idx;

    // Основные ценности, которые надо сохранить
    public int numberPoints;
    public int numberIteration;
    public int color;

    public TypeModified typeModified;

    // Координаты и расширения
    public PVector2 offsetPosition;

    // Если шейпа
    public GElement element;      // Текущее состояние элемента
    public GElement lastState;    // Последнее состояние элемента

    // Если подложка
    public ActionUnitSub actionSubstrate;

    // Воздействия
    public List<ActionUnit> impactItems;

    public Package parent;  // Посланник
    public Package chain;   // Пакет, который будет вызван, после этого пакета

    public bool hasImpactAction {
      get { return impactItems != null && impactItems.Count > 0; }
    }

    public ActionUnit () {}


    /// <summary>
    /// Example: 10 points at iteration 3 plus a substrate worth 5 gives 10·3 + 5 = 35. Iteration 0
    /// counts as 1.
    /// </summary>
    public int score {
      get {
        return numberPoints * ((numberIteration == 0) ? 1 : numberIteration) +
                    ((actionSubstrate == null) ? 0 : actionSubstrate.numberPoint);
      }
    }

    /// <summary>
    /// Returns a copy of the element position, or else of the substrate position, or null when
    /// neither is set.
    /// </summary>
    public PVector2 getPosition {
      get {
        if (element != null) {
          return new PVector2(element.position);
        }

        if (actionSubstrate != null && actionSubstrate.substrate != null) {
          return new PVector2(actionSubstrate.substrate.position);
        }

        return null;
      }
    }


    public int getSubstratePoint () {
      if (actionSubstrate != null) {
        return actionSubstrate.numberPoint;
      }

      return 0;
    }
  }
}
