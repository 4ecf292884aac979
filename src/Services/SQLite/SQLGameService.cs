using System.Collections.Generic;
using Modules.App.Data.Levels;
using Modules.App.Services.Base;
using Modules.App.Services.SQLite.Wrap;
using SQLite;
using UnityEngine;

namespace Modules.App.Services.SQLite
{
    /// <summary>
    /// The local save: one SQLite file under persistentDataPath. InitializeConnection must run
    /// before any other member. The description, player and setting are single rows kept under
    /// id 0; level results are keyed by level number, completed tutorials by tutorial id and
    /// purchases by product id.
    /// </summary>
    public class SQLGameService : ServiceBase
    {
        private const string DatabaseFileName = "/game.db";
        private const int SingleRowId = 0;

        private SQLiteConnection _connection;
        private SQLEncode _sqlEncode;

        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods
        
        public SQLGameService()
        {
        }

        public override void Release()
        {
            // The file is opened by InitializeConnection, not by Initialize, so it may be unopened.
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
            
            base.Release();
        }

        /// <summary>
        /// Opens the file, creating it and any missing table.
        /// </summary>
        public void InitializeConnection()
        {
            _sqlEncode = new SQLEncode();
            _connection = new SQLiteConnection(Application.persistentDataPath + DatabaseFileName);

            _connection.CreateTable<SqlDescription>();
            _connection.CreateTable<SqlPlayer>();
            _connection.CreateTable<SqlSetting>();
            _connection.CreateTable<SqlLevel>();
            _connection.CreateTable<SqlTutorialLevel>();
            _connection.CreateTable<SqlPurchase>();
        }

        /// <summary>
        /// Never null: before the first SetDescription it is a new row with UserId 0, that is, no
        /// server user yet.
        /// </summary>
        public SqlDescription GetDescription()
        {
            SqlDescription description = _connection.Find<SqlDescription>(SingleRowId);
            if (description == null)
            {
                description = new SqlDescription { Id = SingleRowId };
            }
            return description;
        }

        public void SetDescription(SqlDescription description)
        {
            description.Id = SingleRowId;
            _connection.InsertOrReplace(description);
        }

        /// <summary>
        /// Null until a player has been saved.
        /// </summary>
        public SqlPlayer GetPlayer()
        {
            SqlPlayer player = _connection.Find<SqlPlayer>(SingleRowId);
            if (player == null)
            {
                return null;
            }
            return player.Decode(_sqlEncode);
        }

        public void SetPlayer(SqlPlayer player)
        {
            player.id = SingleRowId;
            player.Encode(_sqlEncode);
            _connection.InsertOrReplace(player);
        }

        /// <summary>
        /// Null until a setting has been saved; SettingsCommands then saves a default one.
        /// </summary>
        public SqlSetting GetSetting()
        {
            return _connection.Find<SqlSetting>(SingleRowId);
        }

        public void UpdateSetting(SqlSetting setting)
        {
            setting.id = SingleRowId;
            _connection.InsertOrReplace(setting);
        }

        public List<SqlLevel> GetAllLevelResults()
        {
            return _connection.Table<SqlLevel>().ToList();
        }

        /// <summary>
        /// Stores the level's result under its number; a level without a result stores zeros.
        /// </summary>
        public void SetLevelResult(Level level)
        {
            SqlLevel sqlLevel = new SqlLevel
            {
                levelId = level.Number,
                hightScore = level.Scores,
                amountStarts = level.AmountStars,
                playedTimes = level.PlayedTimes,
                numberOfWins = level.NumberOfWins,
                numberOfWinsWith3Stars = level.NumberOfWinsWith3Stars,
                numberOfLose = level.NumberOfLose
            };
            _connection.InsertOrReplace(sqlLevel);
        }

        public void DeleteAllLevelResults()
        {
            _connection.DeleteAll<SqlLevel>();
        }

        public List<SqlTutorialLevel> GetAllTutorials()
        {
            return _connection.Table<SqlTutorialLevel>().ToList();
        }

        public bool HasTutorialLevel(int numberLevel)
        {
            return _connection.ExecuteScalar<int>("SELECT COUNT(*) FROM SqlTutorialLevel WHERE numberLevel = ?", numberLevel) > 0;
        }

        public void SetTutorialCompleted(int id, int numberLevel)
        {
            _connection.InsertOrReplace(new SqlTutorialLevel { id = id, numberLevel = numberLevel });
        }

        public void DeleteAllTutorials()
        {
            _connection.DeleteAll<SqlTutorialLevel>();
        }

        /// <summary>
        /// Null until the product has been bought once.
        /// </summary>
        public SqlPurchase GetPurchase(string productId)
        {
            return _connection.Find<SqlPurchase>(productId);
        }

        public void SetPurchase(SqlPurchase purchase)
        {
            _connection.InsertOrReplace(purchase);
        }
        
        #endregion
    }
}
