/*
 * Builds the list of moves for one element, step by step. Each addTraffic overload records the
 * step number, turns a link into a Traffic that carries the waits counted so far, appends it, and
 * clears the pending state. addWait counts the steps in which the element did not move.
 */
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class TrafficInstruction {
    private Traffic _traffic;
    public GElement element;
    private int _numberStep;
    private int _offset;
    public List<Traffic> instruction;

    public TrafficInstruction (IElement element) {
      this.element = GElement.convertToGObject(element);
      instruction = new List<Traffic>();
      _numberStep = -1; // После создания поля или еще чего нить
    }

    /// <summary>
    /// True when something was already recorded at this step or at a later one.
    /// </summary>
    public bool isRearrangeInStep (int numberStep) {
      return _numberStep >= numberStep;
    }

    public void completTrafficInstruction () {
      if (instruction.Count == 0 && element.isCreate) {
        instruction.Add(_traffic);
      }
    }

    public void addFinal () {
      if (_traffic != null) {
        instruction.Add(_traffic);
      }
    }

    public void setOffset (int value) {
      _offset = value;
    }

    public Traffic addTraffic (int numberStep, ITileLink<ITile> link, PVector2 position) {
      _numberStep = numberStep;
      _traffic = new Traffic(link.direction, position);
      _traffic.offset = _offset;
      _traffic.isPortalTraffic = isPortalLink(link);

      Traffic res = _traffic;
      instruction.Add(_traffic);
      _traffic = null;
      _offset = 0;
      return res;
    }

    public Traffic addTraffic (int numberStep, ITileLink<ITile> link, ITile tile) {
      _numberStep = numberStep;
      _traffic = new Traffic(link.direction, new PVector2(tile.position));
      _traffic.offset = _offset;
      _traffic.isPortalTraffic = isPortalLink(link);
      _traffic.toTile = GTile.convertToGObject(tile);

      Traffic res = _traffic;
      instruction.Add(_traffic);
      _traffic = null;
      _offset = 0;
      return res;
    }

    // el -> t1, t2.link
    public Traffic addTraffic (int numberStep, ITile fromTile, ITileLink<ITile> toLink) {
      _numberStep = numberStep;
      _traffic = new Traffic(toLink.direction, new PVector2(toLink.tile.position));
      _traffic.offset = _offset;
      _traffic.isPortalTraffic = isPortalLink(toLink);
      _traffic.fromTile = GTile.convertToGObject(fromTile);

      if (_traffic.isPortalTraffic) {
        // Through a portal the move ends on the exit tile, so the position and target tile come
        // from linkPortal, and the entry link is kept with the move.
        _traffic.position.setValue(toLink.linkPortal.position);
        _traffic.portalInputLink = GTileLink.convertToGObject(toLink);
        _traffic.toTile = GTile.convertToGObject(toLink.linkPortal);
      } else {
        _traffic.toTile = GTile.convertToGObject(toLink.tile);
      }

      Traffic res = _traffic;
      instruction.Add(_traffic);
      _traffic = null;
      _offset = 0;
      return res;
    }

    /// <summary>
    /// Counts at most one wait per step. Starting fresh, addWait(3) and then addWait(4) raise the
    /// offset to 2, a second addWait(4) is ignored, and the next addTraffic stores offset 2 and
    /// resets it to 0.
    /// </summary>
    public void addWait (int numberStep, PVector2 position) {
      // rearrange - калькировать
      if (isRearrangeInStep(numberStep)) {
        return;
      }

      if (_numberStep < numberStep) {
        _numberStep = numberStep;
        _offset++;
      }
    }

    /// <summary>
    /// Only the entry side of a portal counts, so a PORTAL_OUT link gives false.
    /// </summary>
    private bool isPortalLink (ITileLink<ITile> link) {
      return link.type == TypeLink.PORTAL_IN;
    }
  }
}
