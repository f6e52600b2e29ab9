/*
 * Exposes a level list with the current and last unlocked level. The list object itself is
 * returned, so callers fill it in place, and the two level references have no setters here.
 */
using System.Collections.Generic;
using Modules.App.Domain;

namespace Modules.App.Models
{
    public class LevelModel
    {
        private List<Level> _levels;
        private Level _currentLevel;
        private Level _lastUnlockedLevel;

        public LevelModel()
        {
            _levels = new List<Level>();
            // The list was created empty just above, so both references always start as null.
            _currentLevel = _levels.Count > 0 ? _levels[0] : null;
            _lastUnlockedLevel = _levels.Count > 0 ? _levels[0] : null;
        }

        public List<Level> Levels
        {
            get { return _levels; }
        }

        public Level CurrentLevel
        {
            get { return _currentLevel; }
        }

        public Level LastUnlockedLevel
        {
            get {return _lastUnlockedLevel;}
        }
    }

}
