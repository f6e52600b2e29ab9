/*
 * Interface for one board cell: its id, inside flag, tile type, position, enabled directions and
 * an array of links to neighbours. Links are set and read either by integer index or by Direction,
 * and finder methods look up the main link, the link to a given tile and the portal links.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    public interface ITile
    {
        int id { get; set; }

        bool isInside { get; set;}

        /// <summary>
        /// Тип плитки
        /// </summary>
        TypeTile typeTile { get; set; }

        /// <summary>
        /// Позиция ячейки
        /// </summary>
        PVector2 position { get; set; }

        /// <summary>
        /// Соседи ячейки по ху, индекс соотвествует направлению.
        /// </summary>
        List<Direction> enabledLinks { get; set; }

        ITileLink<ITile>[] links { get; set; }

        void setLink(ITile tile, int idx);

        void setLink(ITile tile, Direction direction);

        /// <summary>
        /// Same lookup as the Direction overload, addressed by a raw array index.
        /// </summary>
        ITileLink<ITile> getLink(int idx);

        ITileLink<ITile> getLink(Direction direction);

        ITileLink<ITile> findMainLink();

        ITileLink<ITile> findLinkByTile(ITile tile);

        ITileLink<ITile> findEnableLinkByTile(ITile tile);

        ITileLink<ITile> findPortalLink();

        ITileLink<ITile> findPortalSideLink();
    }
}
