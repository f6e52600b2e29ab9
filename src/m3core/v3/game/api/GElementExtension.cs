using m3core.v3.api;

namespace m3core.v3.game.api
{
    public static class GElementExtension
    {
        /// <summary>
        /// The element's snapshot, as GElement.convertToGObject makes it.
        /// </summary>
        public static GElement convertToGObject(this IElement element)
        {
            return GElement.convertToGObject(element);
        }
    }
}
