/*
 * Holds the current player. Initialize does nothing and Release only drops the player reference,
 * so CurrentPlayer is null until it is set from outside.
 */
using Modules.App.Domain;

namespace Modules.App.Models
{
    public class PlayerModel
    {
        private Player _currentPlayer;

        public PlayerModel()
        {
        }

        public Player CurrentPlayer
        {
            get { return _currentPlayer; }
            set { _currentPlayer = value; }
        }

        public void Initialize()
        {
        }

        public void Release()
        {
            _currentPlayer = null;
        }
    }
}
