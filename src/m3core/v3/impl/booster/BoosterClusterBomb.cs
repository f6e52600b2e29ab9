/*
 * Implements a cluster-bomb power on a grid of boxes: selected builds a preview list of affected
 * positions, and activation marks the affected boxes and changes their state. Both resolve a
 * centre element and a partner, taken from the given positions or from partners cached by an
 * earlier super cluster; activation alone also falls back to a random free neighbour. They then
 * ask sConnectorDesigns which combo the two powers form and dispatch to a handler. Handlers
 * flood-fill same-colored elements through tile links, using color 0 as a visited mark with the
 * real color parked in number, and restore colors afterwards. The field, the two element fields
 * and the cache are shared instance state, so every grid helper depends on selected or activation
 * having set them first.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.service;
using m3core.v3.type;
using System;
using System.Collections.Generic;

namespace m3core.v3.impl.booster
{
    public class BoosterClusterBomb : APower
    {
        /// <summary>
        /// Set at the start of selected and activation; every grid helper reads it, so they work
        /// only after one of those calls.
        /// </summary>
        private IField field;

        /// <summary>
        /// Public centre and partner; when positions is null, the values already stored here are
        /// used. Both are cleared after a dispatched combo but left set on the early return with no
        /// partner.
        /// </summary>
        public IElement centerElement;
        public IElement additionalElement;

        /// <summary>
        /// searchJewel and the cache lookup write additionPosition as a side effect, and activation
        /// reads it to find the partner box.
        /// </summary>
        private PVector2 centerPosition;
        private PVector2 additionPosition;

        /// <summary>
        /// Partners reserved by a super cluster, keyed by the recorded position of each bomb
        /// centre; null when no super cluster has run or when every entry has been taken.
        /// </summary>
        private List<AdditionItem> cacheAdditionElements;
        /// <summary>
        /// Maps the pair of powers (centre, partner) to the combo type that selects the handler.
        /// </summary>
        public ServiceConnectorDesigns sConnectorDesigns;

        /// <summary>
        /// Cap on how many clusters the super cluster turns into bombs; clusters are ranked by
        /// size, so the five largest get the slots.
        /// </summary>
        private readonly int DEF_NUM_CLUSTE = 5;

        public BoosterClusterBomb() { }

        public override void init() { }

        /// <summary>
        /// Starts an empty cache; the elements that older entries marked busy are not released
        /// here.
        /// </summary>
        public void resetChacheAdditionElements()
        {
            cacheAdditionElements = new List<AdditionItem>();
        }

        /// <summary>
        /// Preview that returns the centre position, then the partner, then every position the
        /// chosen handler would affect. Unlike activation, it never picks a random partner and
        /// returns only the centre when no partner is found.
        /// </summary>
        public override List<PVector2> selected(ITarget target, IField field, params PVector2[] positions)
        {
            this.field = field;
            if (positions != null)
            {
                centerElement = field.getBox(positions[0]).element;
                centerPosition = positions[0];
                if (positions.Length > 1)
                {
                    additionalElement = field.getBox(positions[1]).element;
                    additionPosition = positions[1];
                }
            }
            List<IBox> elements = new List<IBox>();
            elements.Add(centerElement.parent);
            List<PVector2> positionsReturn = new List<PVector2>();
            positionsReturn.Add(positions[0]);
            if (additionalElement == null)
            {
                // Only a cached partner is used for the preview; no random partner is picked here.
                // The cache entry is read but kept, so activation can still take it.
                findElementsInCacheAddition(centerElement, true);
            }

            if (additionalElement == null)
            {
                return positionsReturn;
            }    

            elements.Add(additionalElement.parent);
            positionsReturn.Add(additionPosition);
            // Combos of the cluster bomb with a horizontal line, a vertical line, a bomb or a
            // plain cluster bomb all preview the same flood fill; only double and super cluster
            // differ.
            switch (sConnectorDesigns.findComboBooster(centerElement.power, additionalElement.power))
            {
                case TypePower.COMBO_CLUSTER_LINE_HOR:
                case TypePower.COMBO_CLUSTER_LINE_VER:
                case TypePower.COMBO_CLUSTER_BOMB:
                case TypePower.BOOSTER_CLUSTER_BOMB:
                    defaultSelectionClusterBombo(elements);
                    break;
                case TypePower.COMBO_DOUBLE_CLUSTER:
                    selectComboDoubleCluster(elements);
                    break;
                case TypePower.COMBO_SUPER_CLUSTER:
                    selectCombomSuperCluster(elements);
                    break;
            }

            // Index 0 is the centre, already in the result as positions[0]; the rest are the boxes
            // the handler appended.
            for (int i = 1; i < elements.Count; i++)
            {
                positionsReturn.Add(elements[i].position);
            }

            centerElement = null;
            additionalElement = null;
            return positionsReturn;
        }

        /// <summary>
        /// Sets the centre's number to 0 and marks it busy, looks for a partner in the cache and
        /// then among random neighbours, and runs the combo handler. Returns the centre box alone
        /// when no partner exists; otherwise it returns centre, partner and every affected box.
        /// </summary>
        public override List<IBox> activation(ITarget target, IField field, params PVector2[] positions)
        {
            this.field = field;
            if (positions != null)
            {
                centerElement = field.getBox(positions[0]).element;
                centerPosition = positions[0];
                if (positions.Length > 1)
                {
                    additionalElement = field.getBox(positions[1]).element;
                    additionPosition = positions[1];
                }
            }

            centerElement.number = 0;
            centerElement.busy = true;

            List<IBox> elements = new List<IBox>();
            elements.Add(centerElement.parent);

            if (additionalElement == null)
            {
                // The cache is checked first, so a bomb made by a super cluster goes off with the
                // member it reserved; the entry is consumed here.
                findElementsInCacheAddition(centerElement);
            }
                    
            if (additionalElement == null)
            {
                // Falls back to a random matchable neighbour; searchJewel also sets
                // additionPosition, which the lines below use.
                additionalElement = searchJewel(centerElement);
            }
                    

            if (additionalElement == null)
            {
                return elements;
            }

            additionalElement.number = 0;
            additionalElement.busy = true;

            // Looked up by additionPosition because a cached or random partner sets only that
            // position, not the positions argument.
            elements.Add(field.getBox(additionPosition));
            switch (sConnectorDesigns.findComboBooster(centerElement.power, additionalElement.power))
            {
                case TypePower.COMBO_CLUSTER_LINE_HOR:
                    comboActivitionClusterBomboWithBooster(elements, TypePower.BOOSTER_LINE_HOR);
                    break;
                case TypePower.COMBO_CLUSTER_LINE_VER:
                    comboActivitionClusterBomboWithBooster(elements, TypePower.BOOSTER_LINE_VER);
                    break;
                case TypePower.COMBO_CLUSTER_BOMB:
                    comboActivitionClusterBomboWithBooster(elements, TypePower.BOOSTER_BOMB_3x3);
                    break;
                case TypePower.COMBO_DOUBLE_CLUSTER:
                    comboDoubleCluster(elements);
                    break;
                case TypePower.COMBO_SUPER_CLUSTER:
                    combomSuperCluster(elements);
                    break;

                case TypePower.BOOSTER_CLUSTER_BOMB:
                    defaultActivitionClusterBombo(elements);
                    break;
            }

            centerElement = null;
            additionalElement = null;
            return elements;
        }

        /// <summary>
        /// Returns the recorded state of the super-cluster centre at this element's position. It
        /// returns null when the cache is null or has no entry for that position, and unlike
        /// findElementsInCacheAddition it never removes the entry.
        /// </summary>
        public m3core.v3.game.api.GElement findRecreateElements(IElement center)
        {
            if (cacheAdditionElements != null)
            {
                m3core.v3.game.api.GElement gElement = null;

                for (int i = 0; i < cacheAdditionElements.Count; i++)
                {
                    if (cacheAdditionElements[i] != null && cacheAdditionElements[i].lastState.position.Equals(center.parent.position))
                    {
                        gElement = cacheAdditionElements[i].lastState;
                        break;
                    }
                }
                return gElement;
            }

            return null;
        }


        /// <summary>
        /// Preview flood fill of the partner's color from both centre and partner. Example: a red
        /// partner with two red linked neighbours, one of which links to a third red, gives
        /// elements = centre, partner and the three reds; every element after index 0 gets red back
        /// and number 0.
        /// </summary>
        private void defaultSelectionClusterBombo(List<IBox> elements)
        {
            int color = additionalElement.color;
            // A colorless partner has nothing to spread; the select flood fill marks visits only
            // by color 0, so with color 0 it would keep matching the same boxes.
            if (color == 0)
            {
                return;
            }

            // Zeroing the partner's color stops the flood fill from adding it again; the loop
            // below restores it.
            additionalElement.color = 0;
            assemlbyElementsSameColorSelect(color, centerElement.parent.position, elements);
            assemlbyElementsSameColorSelect(color, additionalElement.parent.position, elements);

            for (int i = 1; i < elements.Count; i++)
            {
                elements[i].element.color = color;
                elements[i].element.number = 0;
            }
        }

        /// <summary>
        /// Preview for two cluster bombs: each colored neighbour of either bomb seeds its own flood
        /// fill over its own color, so several colors can be collected in one pass.
        /// </summary>
        private void selectComboDoubleCluster(List<IBox> elements)
        {
            // The partner loses its power even in the preview.
            additionalElement.power = TypePower.NO_POWER;
            var grabElements = grabElementsAround(centerElement);
            grabElements.AddRange(grabElementsAround(additionalElement));
            int color = 0;
            for (int i = 0; i < grabElements.Count; i++)
            {
                // A skipped seed was either colorless or already absorbed by an earlier seed's
                // flood fill, which set its color to 0.
                if (grabElements[i].color == 0)
                {
                    continue;
                }

                color = grabElements[i].color;
                grabElements[i].color = 0;
                elements.Add(grabElements[i].parent);
                assemlbyElementsSameColorSelect(color, grabElements[i].parent.position, elements);
            }

            // Each collected element takes its color back from number, where grabElementsAround
            // and the flood fill parked it, and number is then cleared.
            for (int i = 0; i < elements.Count; i++)
            {
                elements[i].element.color = elements[i].element.number;
                elements[i].element.number = 0;
            }
        }

        /// <summary>
        /// Preview of the super cluster: finds all clusters, restores their colors, adds the
        /// centres of the five largest to elements and caches each of those centres with its first
        /// member as partner.
        /// </summary>
        private void selectCombomSuperCluster(List<IBox> elements)
        {
            var clusters = findAllClusters();
            if (clusters.Count == 0)
            {
                return;
            }

            // A new list replaces any earlier cache, so partners reserved by an earlier super
            // cluster are no longer found.
            cacheAdditionElements = new List<AdditionItem>();
            clusters.Sort(delegate(ClusterColor x, ClusterColor y)
            {
                // Descending order, as in activation; for a selection preview this sets which
                // clusters are recorded in the cache.
                return (x.elements.Count - y.elements.Count) * -1;
            });

            int count = DEF_NUM_CLUSTE;
            for (int i = 0; i < clusters.Count; i++)
            {
                clusters[i].colorizeCenter();
                clusters[i].colorizeSelect();
                // Clusters beyond the cap keep their restored colors and their centre is released;
                // the centres of the top clusters stay busy.
                if (count <= 0)
                {
                    clusters[i].center.busy = false;
                    continue;
                }
                count--;
                // The AdditionItem constructor marks the first member busy after colorizeSelect
                // has run, so that member stays reserved as the partner.
                cacheAdditionElements.Add(new AdditionItem(m3core.v3.game.api.GElement.convertToGObject(clusters[i].center), clusters[i].first));
                elements.Add(clusters[i].center.parent);
                clusters[i] = null;
            }
            clusters = null;
        }

        /// <summary>
        /// Handler for the BOOSTER_CLUSTER_BOMB result: flood-fills the partner's color from both
        /// positions, then sets number 1, color and removeImpact on every hit after the centre.
        /// </summary>
        private void defaultActivitionClusterBombo(List<IBox> elements)
        {
            // There is no color-0 check here: assemlbyElementsSameColor also sets busy, which
            // isValidElements rejects, so the fill still stops.
            int color = additionalElement.color;

            additionalElement.color = 0;
            assemlbyElementsSameColor(color, centerPosition, elements);
            assemlbyElementsSameColor(color, additionPosition, elements);

            for (int i = 1; i < elements.Count; i++)
            {
                // removeImpact makes isValidElements and searchJewel skip these elements from then
                // on.
                elements[i].element.number = 1;
                elements[i].element.color = color;
                elements[i].element.removeImpact = true;
            }
        }

        /// <summary>
        /// Cluster bomb with another booster: the same flood fill, then every hit is set active and
        /// each one without a power gets the given booster power. Example: COMBO_CLUSTER_BOMB
        /// passes BOOSTER_BOMB_3x3, so plain members get that power and numberLayer 2, while
        /// members that already have a power keep it.
        /// </summary>
        private void comboActivitionClusterBomboWithBooster(List<IBox> elements, TypePower power)
        {
            int color = additionalElement.color;

            additionalElement.color = 0;
            assemlbyElementsSameColor(color, centerElement.parent.position, elements);
            assemlbyElementsSameColor(color, additionalElement.parent.position, elements);

            for (int i = 1; i < elements.Count; i++)
            {
                elements[i].element.color = color;
                elements[i].element.number = 1;
                elements[i].element.active = true;
                if (elements[i].element.power == TypePower.NO_POWER)
                {
                    elements[i].element.power = power;
                    if (power == TypePower.BOOSTER_BOMB_3x3)
                    {
                        elements[i].element.property.numberLayer = 2;
                    }
                }               
            }
        }

        /// <summary>
        /// Activation of two cluster bombs: grabs every free neighbour of either bomb regardless of
        /// type or color; colorless ones are added as they are, and colored ones seed a flood fill
        /// over their color.
        /// </summary>
        private void comboDoubleCluster(List<IBox> elements)
{
    additionalElement.power = TypePower.NO_POWER;
    // Passing true uses isValidElementsWithoutType and keeps color-0 neighbours. A tile linked to
    // both bombs is grabbed once, because the first grab marks it busy and the second check
    // rejects it.
    var grabElements = grabElementsAround(centerElement, true);
    grabElements.AddRange(grabElementsAround(additionalElement, true));
    int color = 0;
    for (int i = 0; i < grabElements.Count; i++)
    {
        if (grabElements[i].color == 0)
        {
            elements.Add(grabElements[i].parent);
            continue;
        }

        color = grabElements[i].color;
        grabElements[i].color = 0;
        elements.Add(grabElements[i].parent);
        assemlbyElementsSameColor(color, grabElements[i].parent.position, elements);
    }

    // Colors come back from number and number becomes 1; a colorless neighbour was grabbed with
    // number 0, so it stays at color 0.
    for (int i = 0; i < elements.Count; i++)
    {
        elements[i].element.color = elements[i].element.number;
        elements[i].element.number = 1;
    }
}

/// <summary>
/// Activation of the super cluster: restores every cluster member and turns the centres of the five
/// largest clusters into cluster bombs. It caches each of those centres with its cluster's first
/// member, which becomes that bomb's partner when it is activated.
/// </summary>
private void combomSuperCluster(List<IBox> elements)
{
    var clusters = findAllClusters();
    if (clusters.Count == 0)
    {
        return;
    }

    cacheAdditionElements = new List<AdditionItem>();
    // Descending by member count, so the largest clusters take the capped slots.
    clusters.Sort(delegate(ClusterColor x, ClusterColor y)
    {
        return (x.elements.Count - y.elements.Count) * -1;
    });
    int count = DEF_NUM_CLUSTE;
    for (int i = 0; i < clusters.Count; i++)
    {
        // colorize restores and frees the members; each branch below handles the centre.
        clusters[i].colorize();
        if (count <= 0)
        {
            clusters[i].colorizeCenter();
            clusters[i].center.busy = false;
            continue;
        }

        count--;
        // The centre is converted before its color and power change below; its position is the key
        // that findElementsInCacheAddition matches.
        cacheAdditionElements.Add(new AdditionItem(m3core.v3.game.api.GElement.convertToGObject(clusters[i].center), clusters[i].first));
        clusters[i].center.color = 0;
        clusters[i].center.number = 1;
        clusters[i].center.power = TypePower.BOOSTER_CLUSTER_BOMB;
        elements.Add(clusters[i].center.parent);
        clusters[i] = null;
    }

    clusters = null;
}
 

        /// <summary>
        /// Scans every cell row by row. findCluster leaves members marked with color 0, so cells
        /// already in a cluster are skipped and no two clusters share a member; the caller must
        /// restore all the marks.
        /// </summary>
        private List<ClusterColor> findAllClusters()
{
    List<ClusterColor> list = new List<ClusterColor>();
    for (int i = 0; i < field.size.i; i++)
    {
        for (int k = 0; k < field.size.j; k++)
        {
            ClusterColor value = findCluster(i, k);
            if (value != null)
            {
                list.Add(value);
            }
        }
    }
    return list;
}

/// <summary>
/// Starts a cluster at (i, j) when the element there is valid, colored and has no power, then grows
/// it by flood fill. Example: a red at (0,0) linked to reds at (0,1) and (0,2) gives centre (0,0),
/// elements (0,1) and (0,2), and size 3.
/// </summary>
private ClusterColor findCluster(int i, int j)
{
    IBox box = field.getBox(i, j);
    if (!isValidElements(box))
    {
        return null;
    }

    if (box.element.color == 0 || box.element.power != TypePower.NO_POWER)
    {
        return null;
    }

    int color = box.element.color;
    box.element.color = 0;
    box.element.number = color;
    box.element.busy = true;
    ClusterColor cluster = new ClusterColor();
    assemlbyElementsSameColor(color, box.position, cluster.elements);
    // size counts the centre, so 1 means no linked element shares the color; elements is then
    // empty, and the centre's color, number and busy are put back.
    if (cluster.size <= 1)
    {
        cluster.colorize();
        box.element.color = box.element.number;
        box.element.number = 0;
        box.element.busy = false;
        return null;
    }
    cluster.center = box.element;
    return cluster;
}

/// <summary>
/// Recursive flood fill over tile links: each valid linked box of the given color is marked with
/// color 0, has its color parked in number, is appended and is then explored. Marking before the
/// recursion stops revisits; this select variant leaves busy untouched.
/// </summary>
private void assemlbyElementsSameColorSelect(int color, PVector2 position, List<IBox> elements)
{
    ITile onlyTile = field.getTile(position);
    for (int i = 0;  i < onlyTile.links.Length; i++)
    {
        if (onlyTile.links[i] == null)
        {
            continue;
        }
        if (!isValidElements(onlyTile.links[i].tile))
        {
            continue;
        }
        IBox box = field.getBox(onlyTile.links[i].tile);
        if (box.element.color != color)
        {
            continue;
        }
        box.element.color = 0;
        box.element.number = color;
        elements.Add(box);
        assemlbyElementsSameColorSelect(color, box.position, elements);
    }
}

/// <summary>
/// Same flood fill as the select variant, but it also sets busy, so each visited box fails
/// isValidElements afterwards.
/// </summary>
private void assemlbyElementsSameColor(int color, PVector2 position, List<IBox> elements)
{
    ITile onlyTile = field.getTile(position);
    for (int i = 0; i < onlyTile.links.Length; i++)
    {
        if (onlyTile.links[i] == null)
        {
            continue;
        }
        if (!isValidElements(onlyTile.links[i].tile))
        {
            continue;
        }
        IBox box = field.getBox(onlyTile.links[i].tile);
        if (box.element.color != color)
        {
            continue;
        }
        box.element.color = 0;
        box.element.number = color;
        box.element.busy = true;
        elements.Add(box);
        assemlbyElementsSameColor(color, box.position, elements);
    }
}


/// <summary>
/// Collects valid elements on tiles linked to the centre, marks each busy and parks its color in
/// number. Without ignorColor the typed check applies and colorless elements are dropped; with it,
/// any free removable element is taken.
/// </summary>
private List<IElement> grabElementsAround(IElement center, bool ignorColor = false)
{
    ITile onlyTile = field.getTile(center.parent.position);
    List<IElement> list = new List<IElement>();
    for (int i = 0; i < onlyTile.links.Length; i++)
    {
        if (onlyTile.links[i] == null)
        {
            continue;
        }

        if (ignorColor)
        {
            if (!isValidElementsWithoutType(onlyTile.links[i].tile.position.i, onlyTile.links[i].tile.position.j))
            {
                continue;
            }
        }
        else
        {
            if (!isValidElements(onlyTile.links[i].tile))
            {
                continue;
            }
        }

        IBox box = field.getBox(onlyTile.links[i].tile);
        if (!ignorColor && box.element.color == 0)
        {
            continue;
        }
        box.element.busy = true;
        box.element.number = box.element.color;
        list.Add(box.element);
    }
    return list;
}

/// <summary>
/// The tile and box overloads return false on null and defer to the grid check by position.
/// </summary>
private bool isValidElements(ITile tile)
{
    if (tile == null)
    {
        return false;
    }
    return isValidElements(tile.position.i, tile.position.j);
}

private bool isValidElements(IBox box)
{
    if (box == null)
    {
        return false;
    }
    return isValidElements(box.position.i, box.position.j);
}

/// <summary>
/// Valid means a box with an element that is removable, in none of the transient states (busy,
/// create, active, remove, removeImpact), and of type JEWEL, LOCKED or TROGGLEHUMPERS.
/// </summary>
private bool isValidElements(int i, int j)
{
    IBox box = field.boxes[i, j];
    if (box == null || box.element == null)
    {
        return false;
    }

    IElement element = box.element;
    if (!element.property.remove)
    {
        return false;
    }

    if (element.busy || element.create || element.active || element.remove || element.removeImpact)
    {
        return false;
    }

    if (element.property.typeElement == TypeElement.JEWEL ||
        element.property.typeElement == TypeElement.LOCKED ||
        element.property.typeElement == TypeElement.TROGGLEHUMPERS)
    {
        return true;
    }
    return false;
}

/// <summary>
/// Same checks as isValidElements except the element type, so any type is accepted.
/// </summary>
private bool isValidElementsWithoutType(int i, int j)
{
    IBox box = field.boxes[i, j];
    if (box == null || box.element == null)
    {
        return false;
    }

    IElement element = box.element;
    if (!element.property.remove)
    {
        return false;
    }

    if (element.busy || element.create || element.active || element.remove || element.removeImpact)
    {
        return false;
    }
    return true;
}


/// <summary>
/// Picks a random free neighbour of the centre that is matchable and of type JEWEL, LOCKED or
/// TROGGLEHUMPERS, sets additionPosition and returns its element, or null when none qualifies.
/// Unlike isValidElements, it checks property.match instead of property.remove.
/// </summary>
private IElement searchJewel(IElement center)
{
    Random rnd = new Random();
    List<PVector2> list = new List<PVector2>();
    ITile onlyTile = field.getTile(center.parent);
    if (onlyTile == null || onlyTile.links == null)
    {
        return null;
    }

    foreach (ITileLink<ITile> tileLink in onlyTile.links)
    {
        if (tileLink != null)
        {
            IBox box = field.getBox(tileLink.tile);
            if (box == null || box.element == null)
            {
                continue;
            }
            IElement element = box.element;
            if (element.busy || element.create || element.active || element.remove || element.removeImpact)
            {
                continue;
            }
            if (element.property.match)
            {

                if (element.property.typeElement == TypeElement.JEWEL ||
                    element.property.typeElement == TypeElement.LOCKED ||
                    element.property.typeElement == TypeElement.TROGGLEHUMPERS)
                {
                    list.Add(box.position);
                }
            }
        }
    }

    if (list.Count > 0)
    {
        // rnd.Next(0, Count) yields 0 to Count-1, so every candidate can be picked.
        additionPosition = list[rnd.Next(0, list.Count)];
        return field.getBox(additionPosition).element;
    }
    return null;
}

        /// <summary>
        /// Takes the cached partner for this centre's position and, unless keep is set, removes it.
        /// When the cache is all nulls it is dropped, so future lookups skip the loop.
        /// </summary>
        private bool findElementsInCacheAddition(IElement center, bool keep = false)
        {
            if (cacheAdditionElements != null)
            {
                for (int i = 0; i < cacheAdditionElements.Count; i++)
                {
                    if (cacheAdditionElements[i] != null && cacheAdditionElements[i].lastState.position.Equals(center.parent.position))
                    {
                        additionalElement = cacheAdditionElements[i].additionElements;
                        additionPosition = cacheAdditionElements[i].additionPosition;
                        if (!keep) cacheAdditionElements[i] = null;
                        break;
                    }
                }
                // With keep set, the matched entry stays in place, so only a consuming lookup can
                // drop the cache.
                if (additionalElement != null)
                {
                    bool isEmpty = true;
                    for (int i = 0; i < cacheAdditionElements.Count; i++)
                    {
                        if (cacheAdditionElements[i] != null)
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                    if (isEmpty)
                    {
                        cacheAdditionElements = null;
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reservation made by the super cluster: the recorded centre state, whose position is the
        /// lookup key, plus the partner element and its position. The constructor marks the partner
        /// busy, so searches skip it until it is used.
        /// </summary>
        private class AdditionItem
        {
            public m3core.v3.game.api.GElement lastState;
            public IElement additionElements;
            public PVector2 additionPosition;

            public AdditionItem(m3core.v3.game.api.GElement lastState, IBox addition)
            {
                this.lastState = lastState;
                this.additionElements = addition.element;
                this.additionElements.busy = true;
                this.additionPosition = addition.position;
            }
        }

        /// <summary>
        /// Same-color group built by findCluster: center is the starting element, and elements
        /// holds only the other members.
        /// </summary>
        private class ClusterColor
        {
            public IElement center;
            public List<IBox> elements;

            public ClusterColor()
            {
                elements = new List<IBox>();
            }

            public int size
            {
                get
                {
                    return elements.Count + 1;
                }
            }

            /// <summary>
            /// findCluster keeps only clusters with at least one member, so elements is non-empty
            /// here.
            /// </summary>
            public IBox first
            {
                get
                {
                    return elements[0];
                }
            }

            public void colorizeCenter()
            {
                center.color = center.number;
                center.number = 0;
            }

            public void colorize()
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    elements[i].element.color = elements[i].element.number;
                    elements[i].element.busy = false;
                    elements[i].element.number = 0;
                }
            }

            /// <summary>
            /// Like colorize, but it calls resetElementMarks on each box instead of clearing busy.
            /// </summary>
            public void colorizeSelect()
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    elements[i].element.color = elements[i].element.number;
                    elements[i].resetElementMarks();
                    elements[i].element.number = 0;
                }
            }
        }
    }
}
