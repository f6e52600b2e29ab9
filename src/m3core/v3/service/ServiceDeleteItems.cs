using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.service
{
    /// <summary>
    /// Takes one hit on one cell: the element loses a layer (and goes when none is left), the
    /// floor under it loses a layer, and the target counts what was collected. A match also hits
    /// the neighbours that a match impacts. Each hit is written as an ActionUnit for the view.
    /// </summary>
    public class ServiceDeleteItems
    {
        public IField field;
        public ITarget target;
        public ServiceConnectorDesigns sConnectorDesigns;

        public ServiceDeleteItems()
        {
        }

        /// <summary>
        /// With af.recordScore the unit's points also go to the target's user score; otherwise
        /// the package that holds the unit scores them.
        /// </summary>
        public ActionUnit activationElement(IBox box, ActivationFeature af)
        {
            ActionUnit unit = hitElement(box, af);
            if (unit.lastState != null && af.packageType == TypeActionPackage.MATCH)
            {
                activationImpactElements(box, unit, af);
            }
            return unit;
        }

        /// <summary>
        /// Hits the four neighbours whose top layer is impacted by a match and that nothing has
        /// hit in this pass yet.
        /// </summary>
        public void activationImpactElements(IBox box, ActionUnit unit, ActivationFeature af)
        {
            ITile tile = field.getTile(box);
            if (tile == null || tile.links == null)
            {
                return;
            }
            for (int i = 0; i < 4 && i < tile.links.Length; i++)
            {
                ITileLink<ITile> link = tile.links[i];
                if (link == null || link.tile == null || link.tile.typeTile == TypeTile.HIDE)
                {
                    continue;
                }
                IBox next = field.getBox(link.tile);
                if (next == null || next.element == null)
                {
                    continue;
                }
                IElement element = next.element;
                if (!element.property.impactMatch || element.busy || element.removeImpact)
                {
                    continue;
                }
                element.busy = true;
                element.removeImpact = true;
                if (unit.impactItems == null)
                {
                    unit.impactItems = new List<ActionUnit>();
                }
                unit.impactItems.Add(hitElement(next, af));
                unit.isImpactAction = true;
            }
        }

        private ActionUnit hitElement(IBox box, ActivationFeature af)
        {
            ActionUnit unit = new ActionUnit();
            unit.parent = af.package;
            unit.numberIteration = af.numberIteration;
            IElement element = box.element;
            if (element == null)
            {
                unit.typeModified = TypeModified.SUBSTRATE;
                unit.actionSubstrate = hitSubstrate(box);
                return unit;
            }
            unit.color = element.color;
            unit.lastState = GElement.convertToGObject(element);
            unit.numberPoints = getNumberPoints(af, element);
            bool impactFloor = element.property.impactFloor;
            int numberProperties = element.properties.Count;

            IElement removed = element.action();
            if (removed != null)
            {
                unit.typeModified = TypeModified.DELETE;
                if (target != null)
                {
                    unit.isChangeRecipeTarget = target.incValue(removed);
                }
            }
            else if (element.properties.Count != numberProperties)
            {
                unit.typeModified = TypeModified.UPDATE_PROPERTY;
            }
            else
            {
                unit.typeModified = TypeModified.UPDATE_PROPERTY_LAYER;
            }
            unit.element = GElement.convertToGObject(element);
            unit.element.position = new PVector2(box.position);
            if (impactFloor)
            {
                unit.actionSubstrate = hitSubstrate(box);
            }
            if (af.recordScore && target != null)
            {
                target.incValue(TypeTrSetting.USER_SCORE, unit.score - unit.getSubstratePoint());
            }
            return unit;
        }

        /// <summary>
        /// A floor that loses its last layer leaves the box and counts for the FLOOR target.
        /// </summary>
        private ActionUnitSub hitSubstrate(IBox box)
        {
            ISubstrate substrate = box.substrate;
            if (substrate == null || substrate.numberLayer <= 0)
            {
                return null;
            }
            substrate.numberLayer--;
            ActionUnitSub sub = new ActionUnitSub();
            sub.numberPoint = sConnectorDesigns.findPointsPreProperty(TypeElement.SUBSTRATE);
            sub.substrate = GSubstrate.convertToGObject(substrate);
            if (target != null)
            {
                target.incValue(TypeTrSetting.FLOOR, 1);
            }
            if (substrate.numberLayer == 0)
            {
                sub.typeModified = TypeModified.DELETE;
                box.substrate = null;
            }
            else
            {
                sub.typeModified = TypeModified.UPDATE;
            }
            return sub;
        }

        /// <summary>
        /// A plain match scores each piece by its type; a booster scores each piece it hits, but
        /// not blockers.
        /// </summary>
        private int getNumberPoints(ActivationFeature af, IElement element)
        {
            TypeElement type = element.property.typeElement;
            if (af.packageType == TypeActionPackage.MATCH && af.powerType == TypePower.NO_POWER)
            {
                return sConnectorDesigns.findPointsPreProperty(type);
            }
            switch (type)
            {
                case TypeElement.STONE:
                case TypeElement.LOCKED:
                case TypeElement.FREEZE:
                case TypeElement.PLAGUE:
                    return 0;
            }
            return sConnectorDesigns.findPointsPreBoosterItem(af.powerType);
        }
    }
}
