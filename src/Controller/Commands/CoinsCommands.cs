/*
 * Changes the current player's coin total in memory and announces each change through
 * PlayerCoinsChangedSignal; nothing here sends anything to the server.
 */
using Modules.App.Controller.Commands.Base;

namespace Modules.App.Controller.Commands
{
    public class CoinsCommands : CommandsBase
    {
        public CoinsCommands()
        {
        }

        public void AddCoins(int value)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            player.Coins += value;
            _appInject.PlayerCoinsChangedSignal.Dispatch(player.Coins);
        }

        public void RemoveCoins(int value)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            player.Coins -= value;

            // Clamps at zero, so 10 coins minus 15 leaves 0.
            if (player.Coins < 0) player.Coins = 0;
            _appInject.PlayerCoinsChangedSignal.Dispatch(player.Coins);
        }

        public bool HasCoinsFor(int value)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            // The check is inclusive: having exactly value coins is enough.
            var result = player.Coins >= value;
            return result;
        }

        public void SetConins(int value)
        {
            var player = _appInject.PlayerModel.CurrentPlayer;
            // Sets the total exactly as given, with no clamp.
            player.Coins = value;
            _appInject.PlayerCoinsChangedSignal.Dispatch(player.Coins);
        }

        public bool SpendCoins(int value)
        {
            // PlayerModel decides whether spending succeeds; the signal fires only when it does.
            var isSuccess = _appInject.PlayerModel.SpendCoins(value);
            if (isSuccess)
            {
                var player = _appInject.PlayerModel.CurrentPlayer;
                _appInject.PlayerCoinsChangedSignal.Dispatch(player.Coins);
                return true;
            }

            return false;
        }
    }
}
