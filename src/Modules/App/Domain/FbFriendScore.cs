/*
 * Plain record pairing a friend's ID and name with an integer score.
 */
namespace Modules.App.Domain
{
    public class FbFriendScore
    {
        public string FbID;
        public string Name;
        public int Score;
    }
}
