/*
 * Plain holder that links a cursor type to an element and an action unit.
 */
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class CursorUnit {
    public CursorUnit () { }

    public TypeCursorUnit type { get; set; }
    public GElement element { get; set; }
    public ActionUnit packageUnit { get; set; }
  }
}
