using Modules.App.Data.Users;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the player of this device. A fresh Player exists from construction, so the rules
    /// below work before a stored profile is loaded into the model.
    /// </summary>
    public class PlayerModel : ModelBase
    {
        private Player _currentPlayer;

        public PlayerModel()
        {
            _currentPlayer = new Player();
        }

        /// <summary>
        /// Replaced as a whole when a stored or reset profile is loaded.
        /// </summary>
        public Player CurrentPlayer
        {
            get
            {
                return _currentPlayer;
            }
            set
            {
                _currentPlayer = value;
            }
        }

        /// <summary>
        /// Takes the coins only when the player has at least that many; otherwise nothing changes
        /// and false is returned.
        /// </summary>
        public bool SpendCoins(int value)
        {
            if (_currentPlayer.Coins < value)
            {
                return false;
            }

            _currentPlayer.Coins -= value;
            return true;
        }

        /// <summary>
        /// Lives are full at Player.DefaultAmountLifes, the same five the life timer counts to.
        /// </summary>
        public bool IsFullLifes()
        {
            return _currentPlayer.Lifes >= Player.DefaultAmountLifes;
        }

        /// <summary>
        /// The number of lives missing up to full, e.g. 3 for a player with 2 of 5; 0 when full.
        /// </summary>
        public int GetLifesToRefill()
        {
            if (IsFullLifes())
            {
                return 0;
            }

            return Player.DefaultAmountLifes - _currentPlayer.Lifes;
        }
    }
}
