/*
 * Settings for one tile link in one direction. setConfig copies them onto a live link, and for a
 * portal entry it can also create that link.
 */
using m3core.v3.api;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class TileLinkConfig {
    public TypeLink type;

    public bool move;
    public bool affect;
    public bool enable;
    public bool visible;
    public PVector2 posPortalOut;

    public Direction direction;

    public TileLinkConfig () {}

    // Если вернулось значение, то вернулась портальная ссылка

    public ITileLink<ITile> setConfig (IField field, ITileLink<ITile> link) {
      // A missing link is built only for a portal entry; for any other type, a missing link means
      // there is nothing to configure.
      if (link == null && type == TypeLink.PORTAL_IN) {
        link = new TileLink<ITile>(null, direction);
      }
      else if (link == null) {
        return null;
      }

      link.type = type;
      link.move = move;
      link.affect = affect;
      
      // Если портальный конфиг и первичная инициализация поля
      if (link.tile == null && type == TypeLink.PORTAL_IN) {
        ITile portal = field.getTile(posPortalOut);
        
        // Запись ссылки в локации на поле
        link.linkPortal = portal;
        link.tile = portal;

        // A newly set up portal link takes enable and visibility exactly as configured and skips
        // the hidden-tile check below.
        link.enable = enable;
        link.visible = visible;

        return link;
      }
      
      // && binds tighter than ||, so enable is copied for a portal entry, or for any other non-NON
      // type whose neighbor tile is not hidden; in every other case the link is disabled.
      if (type != TypeLink.NON && link.tile.typeTile != TypeTile.HIDE || type == TypeLink.PORTAL_IN) {
        link.enable = enable;
      } else {
        link.enable = false;
      }
      
      // An existing portal link is pointed at the exit tile again on each call, but null is
      // returned because the link already sits in the tile's slot.
      if (type == TypeLink.PORTAL_IN) {
        ITile portal = field.getTile(posPortalOut);
        link.linkPortal = portal;
        link.visible = visible;
      }
      
      return null;
    }

    public TileLinkConfig Clone () {
      TileLinkConfig clone = new TileLinkConfig();
      clone.type = type;
      clone.move = move;
      clone.affect = affect;
      clone.enable = enable;
      clone.visible = visible;
      clone.posPortalOut = new PVector2(posPortalOut);
      clone.direction = direction;

      return clone;
    }
  }
}
