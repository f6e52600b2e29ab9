/*
 * Keeps the player's Facebook friends in one dictionary keyed by friend ID. Friends who play the
 * game and friends who can be invited are merged into a single entry per ID, with a flag for each
 * role. Initialize or Reset must run before friends are added or queried, and after Release the
 * dictionary stays null until one of them runs again. A separate FakeNames array supplies random
 * names through a random index and a lookup that wraps the index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Modules.App.Services.Facebook;


namespace Modules
{
    namespace App
    {
        namespace Models
        {
            public class FriendModel
            {
                public const int MaxFriendsOnLevelNode = 5;
                public Dictionary<string, FBFriend> FBFriends;
                public string[] FakeNames;

                public void Initialize()
                {
                    FBFriends = new Dictionary<string, FBFriend>();
                }

                public void Release()
                {
                    FBFriends.Clear();
                    FBFriends = null;
                }

                /// <summary>
                /// Dictionary.Add throws ArgumentException for an ID that is already present, and
                /// that friend's flag is then left unset. Call this before SetInviteFbFriends so
                /// that overlapping IDs are added here first.
                /// </summary>
                public void SetFbFriends(List<FBFriend> friends)
                {
                    for (int i = 0; i < friends.Count; i++)
                    {
                        FBFriends.Add(friends[i].ID, friends[i]);
                        friends[i].IsGameFriend = true;
                    }
                }

                /// <summary>
                /// A known ID keeps its stored object and only gains the invite flag, so a friend
                /// who both plays and can be invited ends up with both flags on one object. An
                /// unknown ID is flagged and then added.
                /// </summary>
                public void SetInviteFbFriends(List<FBFriend> friends)
                {
                    for (int i = 0; i < friends.Count; i++)
                    {
                        if (FBFriends.ContainsKey(friends[i].ID))
                        {
                            FBFriends[friends[i].ID].IsInviteFriend = true;
                        }
                        else
                        {
                            friends[i].IsInviteFriend = true;
                            FBFriends.Add(friends[i].ID, friends[i]);
                        }
                    }
                }

                /// <summary>
                /// Random.Range with int arguments excludes the maximum, so the result runs from 0
                /// to Length - 1. For an empty array it returns 0.
                /// </summary>
                public int GetRandomIndexForFakeFriend()
                {
                    return UnityEngine.Random.Range(0, FakeNames.Length);
                }

                /// <summary>
                /// The index must be non-negative and FakeNames must be non-empty, because the wrap
                /// uses Length as the divisor.
                /// </summary>
                public string GetRandomFakeName(int index)
                {
                    // Indexes past the end are wrapped modulo Length. For example, with 5 names,
                    // index 7 becomes 7 % 5 = 2.
                    if (index > FakeNames.Length - 1)
                    {
                        index = index % FakeNames.Length;
                    }
                    return FakeNames[index];
                }




                public FBFriend FindFriendByID(string fbID)
                {

                    // Dictionary.ContainsKey throws on a null key, so a null ID is handled before
                    // the lookup.
                    if (fbID == null)
                        return null;

                    if (FBFriends.ContainsKey(fbID))
                    {
                        return FBFriends[fbID];
                    }
                    else
                    {
                        return null;
                    }
                }

                public List<FBFriend> GetFriendsList()
                {
                    List<FBFriend> lstFriends = new List<FBFriend>();
                    foreach (KeyValuePair<string, FBFriend> friend in FBFriends)
                    {
                        lstFriends.Add(friend.Value);
                    }

                    return lstFriends;
                }

                public string[] GetFriendsID()
                {
                    string[] arrFriendIDs = new string[FBFriends.Count];
                    int count = 0;
                    foreach (KeyValuePair<string, FBFriend> friend in FBFriends)
                    {
                        arrFriendIDs[count] = friend.Key;
                        count++;
                    }

                    return arrFriendIDs;
                }

                /// <summary>
                /// The array is sized for all friends but filled from the front with game friends
                /// only. When some entries are invite-only, the trailing slots stay null.
                /// </summary>
                public string[] GetGameFriendsID()
                {
                    string[] arrFriendIDs = new string[FBFriends.Count];
                    int count = 0;

                    foreach (KeyValuePair<string, FBFriend> friend in FBFriends)
                    {
                        if (friend.Value.IsGameFriend)
                        {
                            arrFriendIDs[count] = friend.Key;
                            count++;
                        }
                    }

                    return arrFriendIDs;
                }

                /// <summary>
                /// Returns null, not an empty list, when no friend's LastUnlockLevel equals
                /// numberLevel.
                /// </summary>
                public List<FBFriend> GetFriendsForLevel(int numberLevel)
                {
                    List<FBFriend> friendsList = null;
                    foreach (KeyValuePair<string, FBFriend> friend in FBFriends)
                    {
                        if (friend.Value.LastUnlockLevel == numberLevel)
                        {
                            if (friendsList == null)
                                friendsList = new List<FBFriend>();
                            friendsList.Add(friend.Value);
                        }
                    }

                    return friendsList;
                }

                /// <summary>
                /// Assigns a new dictionary instead of clearing the old one, so it also works after
                /// Release has left the field null.
                /// </summary>
                public void Reset()
                {
                    FBFriends = new Dictionary<string, FBFriend>();
                }


            }
        }
    }
}
