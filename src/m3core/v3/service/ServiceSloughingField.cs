/*
 * Simulates elements falling on a match-3 field and records, per element, the moves it makes in
 * each discrete step. Assigning `field` caches input tiles, portal tiles and the outward direction
 * of each input. `sloughingField` then repeats steps until nothing moves. Each step spawns jewels
 * into empty inputs, runs a straight-down pass and then a sideways pass upward from each
 * configured sloughing point, and adds waits for elements that stayed put. `levelConfig` and
 * `creator` must be assigned and `field` set before `sloughingField` is called.
 */
using System;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.type;
using UnityEngine;

namespace m3core.v3.service
{
    /// <summary>
    /// Holds the simulation state between calls; `_traffic` exists only while `sloughingField`
    /// runs, so the private helpers that touch it are valid only inside that call.
    /// </summary>
    public class ServiceSloughingField
    {
        /// <summary>
        /// Traffic instructions keyed by element id, so each element gets one instruction that
        /// accumulates all of its steps.
        /// </summary>
        private Dictionary<int, TrafficInstruction> _traffic;
        /// <summary>
        /// Index of the step being simulated; traffic, waits and the moved-this-step check are all
        /// tagged with it.
        /// </summary>
        private int _numberStep;
        /// <summary>
        /// Set by any spawn or move; the step loop stops once a whole step leaves it false.
        /// </summary>
        private bool _atLeastOneAction;
        private List<ITile> _inputTiles;
        private List<ITile> _portalTiles;
        /// <summary>
        /// Tiles at the coordinates in `levelConfig.pointSoughing`, built lazily and cleared when a
        /// new field is assigned.
        /// </summary>
        private ITile[] _pointSloughing;
        /// <summary>
        /// Parallel to `_inputTiles`: for input i, the reverse of its feeding link direction, i.e.
        /// the side new jewels appear from.
        /// </summary>
        private Direction[] _reverseMainDirections;
        private IField _field;
        public LevelConfig levelConfig;
        // Helpers
        public ServiceCreateFieldElements creator;

        public ServiceSloughingField()
        {
        }


        /// <summary>
        /// The setter rebuilds every per-field cache; the sloughing points are cleared here and
        /// rebuilt on the next `sloughingField` call.
        /// </summary>
        public IField field { 
			get {
				return _field;
			} 
			set {
                _field = value;
                _inputTiles = null;
                // Cleared first because `findPortalTiles` returns the cached list whenever it is
                // non-null.
                _portalTiles = null;
                _pointSloughing = null;
				if (_field != null)
                {
                    _inputTiles = _field.getInputTiles();
                    _portalTiles = findPortalTiles();
                    reversInputDirection();
                }
			} 
		}

        /// <summary>
        /// Returns null when nothing spawned or moved; otherwise returns the instructions whose
        /// last entry is non-null, after completing any instruction that has no entries.
        /// </summary>
        public List<TrafficInstruction> sloughingField()
        {
            // A fresh dictionary is created inside `actionSloughingField`, so `_traffic` is never
            // reused between calls.
            _traffic = null;
            checkPointSloughin();
            actionSloughingField();
            if (_traffic.Count == 0)
            {
                return null;
            }
            
            var result = new List<TrafficInstruction>();
            foreach (var p in _traffic)
            {
                if (p.Value.instruction.Count == 0)
                {
                    p.Value.completTrafficInstruction();
                }
                if (p.Value.instruction.Count > 0 && p.Value.instruction[p.Value.instruction.Count - 1] != null)
                {
                    result.Add(p.Value);
                }
            }
            _traffic = null;
            return result;
        }

        /// <summary>
        /// Resolves the configured coordinates to tiles only once per field; a coordinate that
        /// `getTile` cannot resolve leaves a null entry, which the passes treat as an already
        /// finished cursor.
        /// </summary>
        private void checkPointSloughin()
        {
            if (_pointSloughing != null)
            {
                return;
            }
            _pointSloughing = new ITile[levelConfig.pointSoughing.Count];
            for (var i = 0; i < _pointSloughing.Length; i++)
            {
                _pointSloughing[i] = field.getTile(levelConfig.pointSoughing[i]);
            }
        }


        private List<ITile> findPortalTiles()
        {
            // Scans the whole grid only when the cache is empty; every later call reuses the same
            // list.
            if (_portalTiles != null) return _portalTiles;
            var result = new List<ITile>();
            for (var i = 0; i < _field.size.i; i++)
                for (var j = 0; j < _field.size.j; j++)
                {
                    var t = _field.tiles[i, j];
                    if (t == null || t.findPortalLink() == null) continue;
                    result.Add(t);
                }
            return result;
        }


        
        /// <summary>
        /// Prefers the main link and then the portal link. Failing both, it takes the first
        /// non-null link whose type is MAIN.
        /// </summary>
        private void reversInputDirection()
        {
            _reverseMainDirections = new Direction[_inputTiles.Count];
            for (var i = 0; i < _reverseMainDirections.Length; i++)
            {
                var mainLink = _inputTiles[i].findMainLink() ;
                if (mainLink == null)
                {
                    mainLink = _inputTiles[i].findPortalLink();
                }
                if (mainLink == null)
                {
                    foreach (var l in _inputTiles[i].links)
                        if (l != null && l.type == TypeLink.MAIN)
                        {
                            mainLink = l; break;
                        }
                }
                _reverseMainDirections[i] = _field.reverDirectionForRectField(mainLink.direction);
            }
        }


        /// <summary>
        /// Gives each empty input tile a new jewel whose traffic starts at the current step, with
        /// the jewel positioned one tile beyond the input on its outward side. It returns whether
        /// any input was filled.
        /// </summary>
        private Boolean fillInput()
        {
            var result = false;
            for (var i = 0; i < _inputTiles.Count; i++)
            {
                if (isEmptyTile(_inputTiles[i]))
                {
                    var eo = createElements(_inputTiles[i]);
                    var instr = getTrafficInstruction(eo);
                    // The start position lies outside the input, one tile in the reversed
                    // direction, so the jewel can be animated sliding in.
                    instr.element.position = _field.getPositionByDirectionRect(_reverseMainDirections[i], _inputTiles[i].position);
                    // Reversing the stored direction again gives back the feeding link's
                    // direction, which is the link recorded for this entry.
                    var link = _inputTiles[i].links[(int) _field.reverDirectionForRectField(_reverseMainDirections[i])];
                    // The offset delays the new element's animation until the step in which it was
                    // spawned.
                    instr.setOffset(_numberStep);
                    var iti = instr.addTraffic(_numberStep, link, _inputTiles[i]) ;
                    iti.isInputTraffic = true;
                    iti.isPortalTraffic = false;
                    iti.invertDirection = _field.reverDirectionForRectField(iti.direction);
                    result = true;
                }
            }
            return result;
        }

        
        

        /// <summary>
        /// Null and hidden tiles count as non-empty, so no pass ever moves an element into them.
        /// </summary>
        private bool isEmptyTile(ITile tile)
        {
            if (tile == null || tile.typeTile == TypeTile.HIDE)
                return false;
            var box = _field.getBox(tile);
            return box.element == null;
        }

        private IElement createElements(ITile tile)
        {
            var element = creator.createElement(TypeElement.JEWEL, _field.getBox(tile));
            element.create = true;
            creator.addElementToCache(element);
            return element;
        }

        /// <summary>
        /// Returns the existing instruction for an element id or registers a new one; this works
        /// only while `_traffic` is non-null.
        /// </summary>
        private TrafficInstruction getTrafficInstruction(IElement element)
        {
            if (_traffic.ContainsKey(element.id))
            {
                return _traffic[element.id];

            }
            var ti = new TrafficInstruction(element);
            _traffic.Add(element.id, ti);
            return ti;
        }

        /// <summary>
        /// True when an enabled SIDE neighbour is visible and has no element.
        /// </summary>
        private Boolean isHaveEmptySideLink(ITile tile)
        {
            ITileLink<ITile> link = null;
            for (var i = 0; i < tile.enabledLinks.Count; i++)
            {
                link = tile.links[(int) tile.enabledLinks[i]];
                if (link.type != TypeLink.SIDE) continue;
                if (link.tile.typeTile != TypeTile.HIDE && isEmptyTile(link.tile))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for an element whose property allows falling; an empty box or a fixed element
        /// gives false.
        /// </summary>
        private bool isValidElements(ITile tile)
        {
            var box = _field.getBox(tile);
            if (box == null || box.element == null)
            {
                return false;
            }
            return box.element.property.falling;
        }


        private Boolean isRearrangeElement(ITile tile)
        {
            if (tile == null )
            {
                return false;
            }
            var box = _field.getBox(tile);
            if (box == null) return false;
            return isRearrangeElement(box.element);
        }


        /// <summary>
        /// True when the element already moved in the current step. The passes use this to keep an
        /// element from moving more than once per step.
        /// </summary>
        private Boolean isRearrangeElement(IElement element)
        {
            if (element == null)
            {
                return false;
            }
            if (!_traffic.ContainsKey(element.id))
            {
                return false;
            }
            var ti = _traffic[element.id];
            return ti.isRearrangeInStep(_numberStep);
        }


        /// <summary>
        /// Goes upstream: it returns the tile that feeds `current`, first through a main link and
        /// then through a portal. `link` receives the link used, and null means the top of the
        /// chain.
        /// </summary>
        private ITile moveTileUp(ITile current, out ITileLink<ITile> link)
        {
            if (current == null)
            {
                link = null; return null;
            }
            var nextTile = findMainLink(current, out link);
            if (nextTile == null)
            {
                nextTile = findMainPortal(current, out link);
            }
            return nextTile;
        }




        /// <summary>
        /// Looks for a visible neighbour whose own main link points back at `tile`; `link` is
        /// `tile`'s link to that neighbour, or null if none is found.
        /// </summary>
        public ITile findMainLink(ITile tile, out ITileLink<ITile> link)
        {
            var links = tile.links;
            for (var i = 0; i < links .Length; i++)
            {
                if (links[i] == null)
                {
                    continue;
                }
                link = links[i];
                var res = links[i].tile;
                if (res.typeTile != TypeTile.HIDE && isHaveMainLinkToTile(res, tile))
                {
                    return res;
                }
            }
            link = null;
            return null;
        }


        /// <summary>
        /// Finds a portal tile whose portal exits into `tile`; `link` is that portal tile's portal
        /// link.
        /// </summary>
        private ITile findMainPortal(ITile tile, out ITileLink<ITile> link)
        {
            _portalTiles = findPortalTiles();
            link = null;
            if (_portalTiles.Count == 0) return null;
            foreach (var portalTile in _portalTiles)
            {
                link = portalTile.findPortalLink();
                if (link != null && link.linkPortal == tile)
                {
                    return portalTile;
                }
            }
            link = null;
            return null;
        }

        private Boolean isHavePortalLink(ITile tile)
        {
            if (tile == null)
                return false;
            return tile.findPortalLink() != null;
        }


        private Boolean isHaveMainLinkToTile(ITile next, ITile tile)
        {
            var link = next.findMainLink();
            if (link == null)
                return false;
            return link.tile == tile;
        }


        /// <summary>
        /// Moves A's element into B's box and records the move at the current step. A non-falling
        /// element leaves both boxes unchanged and returns false.
        /// </summary>
        private Boolean sloughingElement(ITile tileA, ITile tileB, ITileLink<ITile> link)
        {
            var boxA = _field.getBox(tileA);
            var boxB = _field.getBox(tileB);
            var element = boxA.element;
            if (!element.property.falling)
            {
                return false;
            }

            var instr = getTrafficInstruction(element);

            boxA.element = null;
            boxB.element = element;
            element.parent = boxB;
            _atLeastOneAction = true;
            element = _field.getBox(tileB).element;
            instr = getTrafficInstruction(element);
            var a = instr.addTraffic(_numberStep, tileA, link);
            a.invertDirection = _field.reverDirectionForRectField(a.direction);
            // For a move through a portal, the exit-side link on B, opposite the travel direction,
            // is stored so the element can be shown leaving the portal.
            if (a.isPortalTraffic)
            {
                var nLink = tileB.links[(int) a.invertDirection];
                a.portalOutputLink = GTileLink.convertToGObject(nLink);
            }

            return true;
        }

        /// <summary>
        /// Walks upstream and returns true once no falling element can arrive. That happens on
        /// reaching the top, a hidden tile or a fixed element. A falling element or an empty input
        /// tile first gives false.
        /// </summary>
        private Boolean isFreeMainLineToUp(ITile tile)
        {
            while (true)
            {
                if (tile == null) return true;
                if (tile.typeTile == TypeTile.HIDE) return true;
                if (!isEmptyTile(tile) && !isValidElements(tile)) return true;
                if (!isEmptyTile(tile)) return false;
                if (tile.typeTile == TypeTile.INPUT || tile.typeTile == TypeTile.INPUT_SPECIAL) return false;
                ITileLink<ITile> linkMain;
                tile = moveTileUp(tile, out linkMain);
            }
        }


        /// <summary>
        /// True when the tile is fed from an input through a chain of empty or falling tiles. A
        /// hidden tile, a fixed element or a chain with no input ends with false.
        /// </summary>
        private Boolean isMainLine(ITile tile)
        {
            while (tile != null)
            {
                if (tile.typeTile == TypeTile.HIDE) return false;
                if (!isEmptyTile(tile) && !isValidElements(tile)) return false;
                if (tile.typeTile == TypeTile.INPUT || tile.typeTile == TypeTile.INPUT_SPECIAL) return true;
                ITileLink<ITile> linkMain;
                tile = moveTileUp(tile, out linkMain);
            }
            return false;
        }


        /// <summary>
        /// True for an empty tile whose upstream tile is also empty or cannot drop anything into
        /// it, so nothing falls in vertically and a side move may claim it.
        /// </summary>
        private Boolean isFreeLineLink(ITile tile)
        {
            if (!isEmptyTile(tile)) return false;
            ITileLink<ITile> linkMain;
            tile = moveTileUp(tile, out linkMain);
            var result = isEmptyTile(tile);
            if (result) return true;
            if (!result && !isValidElements(tile)) return true;
            return false;
        }



        /// <summary>
        /// True when the straight exit below is empty. The portal exit is checked only when the
        /// tile has no main link at all, not when its main target is merely occupied.
        /// </summary>
        private Boolean isFreeMainLink(ITile tile)
        {
            var link = tile.findMainLink();
            if (link != null && isEmptyTile(link.tile))
            {
                return true;
            }
            if (link == null)
            {
                link = tile.findPortalLink();
                if (link != null && isEmptyTile(link.linkPortal))
                {
                    return true;
                }
            }
            return false;
        }



        private bool isAllPointNull(ITile[] tiles)
        {
            for (var i = 0; i < tiles.Length; i++ )
            {
                if (tiles[i] != null) return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the timeline of every element still on the board that did not move in the current
        /// step value.
        /// </summary>
        private void finallSloughingElements()
        {
            for (var i = 0; i < _field.size.i; i++)
                for (var j = 0; j < _field.size.j; j++)
                {
                    var box = _field.boxes[i, j];
                    if (box.element != null && !isRearrangeElement(box.element))
                    {
                        var instT = getTrafficInstruction(box.element);
                        instT.addFinal();
                    }
                }
        }

        /// <summary>
        /// Adds a wait at its current box for every element that did not move this step, keeping
        /// all timelines in step.
        /// </summary>
        private void waitSloughingElements()
        {
            for (var i = 0; i < _field.size.i; i++)
                for (var j = 0; j < _field.size.j; j++)
                {
                    var box = _field.boxes[i, j];
                    if (box.element != null && !isRearrangeElement(box.element))
                    {
                        var instT = getTrafficInstruction(box.element);
                        instT.addWait(_numberStep, box.position);
                    }
                }
        }


        



        private void actionSloughingPointByMainLink()
        {
            for (var i = 0; i < _pointSloughing.Length; i++ )
            {
                actionSloughingPointByMainLink(_pointSloughing[i]);
            }
         }

        /// <summary>
        /// Walks upstream from `tile`, dropping each falling element one tile along its main link
        /// or through its portal into an empty tile. Because the walk starts at the bottom, a full
        /// column shifts as a whole: in a column A over B over an empty C, B drops into C, then A
        /// drops into the space B left, and each element moves exactly one tile.
        /// </summary>
        private void actionSloughingPointByMainLink(ITile tile)
        {
            while (tile != null)
            {
                // Empty tiles, fixed elements and elements that already moved are skipped, but the
                // walk continues above them.
                if (isEmptyTile(tile) || !isValidElements(tile) || isRearrangeElement(tile))
                {
                    ITileLink<ITile> linkMain;
                    tile = moveTileUp(tile, out linkMain);
                    continue;
                }
                var link = tile.findMainLink();
                if (link == null)
                {
                    link = tile.findPortalLink();

                }
                if (link == null)
                {
                    ITileLink<ITile> linkMain;
                    tile = moveTileUp(tile, out linkMain);
                    continue;
                }
                //Если у текущего тайла есть выход в пустую точку, то процессим ее
                if (link.type == TypeLink.MAIN && isEmptyTile(link.tile))
                {
                    sloughingElement(tile, link.tile, link);
                }
                else if (link.type == TypeLink.PORTAL_IN && isEmptyTile(link.linkPortal))
                {
                    sloughingElement(tile, link.linkPortal, link);
                }
                ITileLink<ITile> up;
                // Moving up from the tile's original position reaches the element that can now
                // fill the vacated space.
                tile = moveTileUp(tile, out up);
            }
        }
        /// <summary>
        /// Runs one cursor per sloughing point, each climbing upward and trying a straight drop or
        /// a sideways slide. When any cursor drops straight down, the round stops. Cursors still
        /// climbing restart from their points, and the cursor that dropped retries its current
        /// tile. The pass ends when every cursor has gone past the top of its chain.
        /// </summary>
        private void actionSloughingPointBySideLink()
        {
            var isFinal = false;
            ITileLink<ITile> linkMain;
            var statuses = new CommandRearrange[_pointSloughing.Length];
            int i;
            for (i = 0; i < statuses.Length; i++)
                statuses[i] = CommandRearrange.CHANGE_TILE;
            var currents = new ITile[_pointSloughing.Length];
            _pointSloughing.CopyTo(currents, 0);
            // A null cursor is finished, and `moveTileUp(null)` keeps it null.
            while (!isAllPointNull(currents)) 
            {
                for (i = 0; i < currents.Length; i++ )
                {
                    if (statuses[i] == CommandRearrange.CHANGE_TILE)
                    {
                        statuses[i] = actionSloughingPointBySideLink(currents[i]);
                    }
                    // A straight drop changes the board under the other cursors, so the remaining
                    // cursors in this round are not processed.
                    if (isHaveAnyFinal(statuses))
                    {
                        isFinal = true;
                        break;
                    }
                }
                // With no drop, every active cursor climbs one tile.
                if (!isFinal)
                {
                    for (i = 0; i < currents.Length; i++ )
                    {
                        if (statuses[i] == CommandRearrange.CHANGE_TILE)
                        {
                            currents[i] = moveTileUp(currents[i], out linkMain);
                        }
                    }
                    continue;
                }
                isFinal = false;
                // Cursors that did not drop restart at their sloughing point; the one that dropped
                // keeps its tile and becomes active again.
                for (i = 0; i < currents.Length; i++ )
                {
                    if (statuses[i] == CommandRearrange.CHANGE_TILE)
                    {
                        currents[i] = _pointSloughing[i];
                    }
                    else
                    {
                        statuses[i] = CommandRearrange.CHANGE_TILE;
                    }
                }
            }
        }

        /// <summary>
        /// Returns FINAL after a straight drop, otherwise CHANGE_TILE so the caller keeps climbing.
        /// A tile that is empty, fixed or already moved is only passed over.
        /// </summary>
        private CommandRearrange actionSloughingPointBySideLink(ITile tile)
        {
            if (isEmptyTile(tile) || !isValidElements(tile) || isRearrangeElement(tile))
            {
                return CommandRearrange.CHANGE_TILE;
            }
            // A straight drop takes priority over sliding sideways, and it also drops everything
            // above this tile.
            if (isFreeMainLink(tile))
            {
                actionSloughingPointByMainLink(tile);
                return CommandRearrange.FINAL;
            }
            for (var i = 0; i < tile.enabledLinks.Count; i++)
            {
                var link = tile.links[(int) tile.enabledLinks[i]];
                if (link.type != TypeLink.SIDE) continue;
                // A side tile that an input will refill along its own line is left alone. The
                // element slides only into a side tile that nothing would fill from above.
                if (!isMainLine(link.tile) && isFreeLineLink(link.tile))
                {
                    sloughingElement(tile, link.tile, link);
                    // At most one sideways move per element per call.
                    break;
                }
            }
            return CommandRearrange.CHANGE_TILE;
        }

        private bool isHaveAnyFinal(CommandRearrange[] commands)
        {
            for (var i = 0; i < commands.Length; i++)
            {
                if (commands[i] == CommandRearrange.FINAL)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// The step loop: fill the inputs, drop straight down, slide sideways, fill again any
        /// inputs emptied during the step, then add waits. It repeats until a step does nothing,
        /// and it is capped at 100 steps.
        /// </summary>
        private void actionSloughingField()
        {
            _numberStep = 0;
            _atLeastOneAction = true;
            _traffic = new Dictionary<int, TrafficInstruction>();
            var isFillInput = false;
            var safty = 0;
            _atLeastOneAction = true;
            while (_atLeastOneAction)
            {
                safty++;
                if (safty > 100) break;
                _atLeastOneAction = false;
                isFillInput = fillInput();
                if (isFillInput) _atLeastOneAction = true;
                actionSloughingPointByMainLink();
                actionSloughingPointBySideLink();
                // The second fill runs only if the first fill did nothing, so an input emptied by
                // this step's moves is refilled within the same step.
                if (!isFillInput)
                {
                    isFillInput = fillInput();
                    if (isFillInput) _atLeastOneAction = true;
                }
                waitSloughingElements();
                _numberStep++;
            }
            // Runs after the loop has incremented `_numberStep` past the last simulated step.
            finallSloughingElements();
        }


        /// <summary>
        /// Logs the grid row by row, showing each element's id or `n` for an empty box.
        /// </summary>
        public void debugField()
        {
            var str = "Debug Field (" + field.size.i + ", " + field.size.j + ") \n";
            for (var i = 0; i < field.size.i; i++)
            {
                for (var j = 0; j < field.size.j; j++)
                {
                    var element = field.boxes[i, j].element;
                    if (element != null)
                    {
                        var strE = element.id + string.Empty;
                        str += "[ " + strE + " ] ";
                    }
                    else
                    {
                        str += "[ n ] ";

                    }
                }
                str += "\n";
            }
            Debug.Log(str);

        } 
    }
}
