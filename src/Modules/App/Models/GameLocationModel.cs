/*
 * Holds a location's map data: level slots and, keyed by level number, the friends shown on the
 * map and their scores. Initialize must run before the lookups. Release, and Clear, which only
 * forwards to it, set every field to null, after which the getters throw on the null dictionary.
 */
using System.Collections.Generic;
using Modules.App.Domain;
using Modules.App.Services.Facebook;

namespace Modules.App.Models
{
    public class GameLocationModel
    {
        public Level[] Levels;
        public Dictionary<int, List<FBFriend>> FriendsOnTheMap;
        public Dictionary<int, List<FbFriendScore>> FriendsScore;

        public GameLocationModel()
        {
        }

        public void Initialize(int levels)
        {
            // Every slot starts null, and filling the slots is left to callers.
            Levels = new Level[levels];
            FriendsOnTheMap = new Dictionary<int, List<FBFriend>>();
            FriendsScore = new Dictionary<int, List<FbFriendScore>>();
        }

        public void Clear()
        {
            Release();
        }

        public void Release()
        {
            Levels = null;
            FriendsOnTheMap = null;
            FriendsScore = null;
        }

        public List<FBFriend> GetFriendsOnTheMapForLevel(int numberLevel)
        {
            // A missing level number yields null, not an empty list, so callers must check for it.
            if (FriendsOnTheMap.ContainsKey(numberLevel))
            {
                return FriendsOnTheMap[numberLevel];
            }

            return null;
        }

        public List<FbFriendScore> GetFriendsScoreForLevel(int numberLevel)
        {
            if (FriendsScore.ContainsKey(numberLevel))
            {
                return FriendsScore[numberLevel];
            }

            return null;
        }
    }
}
