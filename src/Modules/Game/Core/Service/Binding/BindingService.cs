/*
 * Keeps two-way pairings of integer ids in _bindingModel.Binding, grouped by an integer tag, with
 * each tag owning its own BiDictionary. AddBinding creates a tag's table on first use. The lookups
 * and removals work from either side of a pair and do nothing when the tag is unknown.
 */
using System.Collections.Generic;
using Common.Tools.Collections.Dictionary;
using Modules.Game.Core.Context;
using Modules.Game.Core.Service.Base;

namespace Modules.Game.Core.Service.Binding
{
    public class BindingService : ServiceBase
    {
        public BindingService(GameContext gameContext)
            : base(gameContext)
        {
        }

        public void AddBinding(int tag, int firstId, int secondId)
        {
            Dictionary<int, BiDictionary<int, int>> bindingDict = _bindingModel.Binding;

            BiDictionary<int, int> bitable;
            // The first binding under a tag creates and registers its table, so later calls with
            // that tag share the same table.
            if ( ! bindingDict.TryGetValue(tag, out bitable))
            {
                bitable = new BiDictionary<int, int>();
                bindingDict.Add(tag, bitable);
            }

            bitable.Add(firstId, secondId);
        }

        public bool TryGetBindingByFirst(int tag, int firstId, out int secondId)
        {
            Dictionary<int, BiDictionary<int, int>> bindingDict = _bindingModel.Binding;

            var result = false;
            // This -1 survives only when the tag has no table; otherwise TryGetByFirst sets the
            // out value itself, so -1 is guaranteed only for an unknown tag.
            var tempSecondId = -1;
            BiDictionary<int, int> bitable;
            if (bindingDict.TryGetValue(tag, out bitable))
            {
                result = bitable.TryGetByFirst(firstId, out tempSecondId);
            }

            secondId = tempSecondId;

            return result;
        }

        public bool TryGetBindingBySecond(int tag, int secondId, out int firstId)
        {
            Dictionary<int, BiDictionary<int, int>> bindingDict = _bindingModel.Binding;

            var result = false;
            // Same rule as in TryGetBindingByFirst: -1 is certain only when the tag is missing.
            var tempFirstId = -1;
            BiDictionary<int, int> bitable;
            if (bindingDict.TryGetValue(tag, out bitable))
            {
                result = bitable.TryGetBySecond(secondId, out tempFirstId);
            }

            firstId = tempFirstId;

            return result;
        }

        public void RemoveBindingByFirst(int tag, int firstId)
        {
            Dictionary<int, BiDictionary<int, int>> bindingDict = _bindingModel.Binding;

            BiDictionary<int, int> bitable;
            // An unknown tag makes this a silent no-op, and a table emptied by removals stays
            // registered under its tag.
            if (bindingDict.TryGetValue(tag, out bitable))
            {
                bitable.TryRemoveByFirst(firstId);
            }
        }

        public void RemoveBindingBySecond(int tag, int secondId)
        {
            Dictionary<int, BiDictionary<int, int>> bindingDict = _bindingModel.Binding;

            BiDictionary<int, int> bitable;
            if (bindingDict.TryGetValue(tag, out bitable))
            {
                bitable.TryRemoveBySecond(secondId);
            }
        }
    }
}
