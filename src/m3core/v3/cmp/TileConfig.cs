/*
 * Holds a tile's type, position and per-direction link settings, and applies them to a live tile
 * on a field. setLinks first clears the marks on all existing links, then applies each link
 * config. Any new portal link returned is stored in the tile's slot for that direction, and each
 * portal entry gets a matching exit link on its target tile. Finally the tile's list of enabled
 * directions is rebuilt from the result.
 */
using System.Collections.Generic;

using m3core.v3.api;
using m3core.v3.game;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class TileConfig {

    public TileConfig () {
      linksConfig = new List<TileLinkConfig>();
    }

    public TileConfig (int i, int j) {
      position = new PVector2(i, j);
      linksConfig = new List<TileLinkConfig>();
    }
    
    public TileConfig (PVector2 position) {
      this.position = new PVector2(position);
      linksConfig = new List<TileLinkConfig>();
    }




    public TypeTile typeTile { get; set; }
    public PVector2 position { get; set; }
    public List<TileLinkConfig> linksConfig { get; set; }
    

    public bool isHavePortalMain () {
      for (int i = 0; i < linksConfig.Count; i++) {
        if (linksConfig[i].type == TypeLink.PORTAL_IN) {
          return true;
        }
      }

      return false;
    }

    public void setType (ITile tile) {
      tile.typeTile = typeTile;
    }

    public void setLinks (IField field, ITile tile) {
      resetMarksAllLinks(tile);

      foreach (TileLinkConfig c in linksConfig) {
        // Links are indexed by the integer value of their direction.
        ITileLink<ITile> link = tile.links[(int) c.direction];
        ITileLink<ITile> linkPortal = c.setConfig(field, link);

        if (linkPortal != null) {
          tile.links[(int) c.direction] = linkPortal;
        }

        // Reads the slot again so that a portal link created just above is handled too.
        linkPortal = tile.links[(int) c.direction];

        if (linkPortal != null && linkPortal.type == TypeLink.PORTAL_IN) {
          setPortalOut(field, linkPortal);
        }
      }

      grabEnableLinks(tile);
    }

    /// <summary>
    /// The exit tile gets a link in the reverse direction. If it has none, one is created, taking
    /// its tile from the entry link; either way only the type and visibility are then set.
    /// </summary>
    void setPortalOut (IField field, ITileLink<ITile> portalLink) {
      if (portalLink == null) {
        return;
      }

      ITile portalOut = portalLink.linkPortal;
      Direction revertDirection = revertDir(portalLink.direction);
      ITileLink<ITile> outLink = portalOut.links[(int) revertDirection];

      if (portalOut.links[(int) revertDirection] == null) {
        outLink = new TileLink<ITile>(null, revertDirection);
        outLink.tile = portalLink.tile;
        portalOut.links[(int) revertDirection] = outLink;
      }

      outLink.type = TypeLink.PORTAL_OUT;
      outLink.visible = portalLink.visible;
    }

    /// <summary>
    /// Gives the opposite direction: DIR_0 and DIR_2 swap, DIR_1 and DIR_3 swap, and any other
    /// value gives DIR_NON.
    /// </summary>
    Direction revertDir (Direction dir) {
      switch (dir) {
        case Direction.DIR_0: return Direction.DIR_2;
        case Direction.DIR_1: return Direction.DIR_3;
        case Direction.DIR_2: return Direction.DIR_0;
        case Direction.DIR_3: return Direction.DIR_1;
      }

      return Direction.DIR_NON;
    }

    void resetMarksAllLinks (ITile tile) {
      foreach (ITileLink<ITile> link in tile.links) {
        if (link != null) {
          link.resetMarks();
        }
      }
    }

    void grabEnableLinks (ITile tile)
    {
      // A new list is built on every call and filled in slot order, so directions from an earlier
      // setup do not remain.
      tile.enabledLinks = new List<Direction>();

      foreach (ITileLink<ITile> link in tile.links) {
        if (link != null && link.enable) {
          tile.enabledLinks.Add(link.direction);
        }
      }
    }

    public TileConfig Clone ()
    {
      TileConfig clone = new TileConfig(position);
      clone.typeTile = typeTile;

      foreach (TileLinkConfig config in linksConfig) {
        // Each link config is cloned, so editing the clone's links does not change this config.
        clone.linksConfig.Add(config.Clone());
      }
      
      return clone;
    }
  }
}
