/*
 * Picks a random tip, optionally avoiding LastTip. It never sets LastTip itself, so callers must
 * assign it after showing a tip.
 */
using System.Collections.Generic;
using Common.Utils;
using Modules.App.Domain;

namespace Modules.App.Models
{
    public class TipsModel
    {
        private List<Tip> _tips;
        private Tip _lastTip;

        public TipsModel()
        {
        }

        public List<Tip> Tips
        {
            get { return _tips; }
            set { _tips = value; }
        }

        public Tip LastTip
        {
            get { return _lastTip; }
            set { _lastTip = value; }
        }

        public Tip GetRandomTip(bool notLast)
        {
            if (_tips == null)
            {
                return null;
            }

            Tip tip;

            // A lone tip is returned even if it is LastTip, because a redraw could never find
            // another.
            if (_tips.Count == 1)
            {
                tip = _tips[0];
            }
            else
            {
                // With notLast set, draws repeat until one is not == LastTip, so the list must
                // hold such a tip.
                do
                {
                    int index = RandomUtils.RandomInt(0, _tips.Count, true);
                    tip = _tips[index];
                } while (notLast && tip == _lastTip);
            }

            return tip;
        }
    }
}
