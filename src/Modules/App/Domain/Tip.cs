using Modules.App.Domain.Types;

namespace Modules.App.Domain
{
    /// <summary>
    /// A loading-screen tip: its picture comes from the type, its text is a localisation key.
    /// </summary>
    public class Tip
    {
        public TipType Type;
        public string Text;
    }
}
