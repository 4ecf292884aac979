namespace Modules.App.Services.Network.Data
{
    /// <summary>
    /// The player profile as the server sends it. Field names must match the server's JSON keys.
    /// </summary>
    public class UserModel
    {
        /// <summary>
        /// Идентификатор для системы
        /// </summary>
        public int id;

        /// <summary>
        /// Аутентификатор пользователя
        /// </summary>
        public string auth_key;

        /// <summary>
        /// Идентификатор устройства пользователя для авторизации
        /// </summary>
        public string android_id;

        /// <summary>
        /// Идентификатор устройства пользователя для авторизации
        /// </summary>
        public string game_center_id;

        /// <summary>
        /// Идентификатор пользователя Facebook
        /// </summary>
        public string facebook_id;

        /// <summary>
        /// Идентификатор пользователя Viber
        /// </summary>
        public string viber_id;

        /// <summary>
        /// Уникальный идентификатор устройства, получаемый из системы
        /// </summary>
        public string split_id;

        /// <summary>
        /// Время последней авторизации
        /// </summary>
        public long last_login_timestamp;
        
        /// <summary>
        /// Время последней регенерации жизней
        /// </summary>
        public long lives_timestamp;

        /// <summary>
        /// Количество золота
        /// </summary>
        public int gold;

        /// <summary>
        /// Количество жизней
        /// </summary>
        public int lives;

        /// <summary>
        /// Social progress is tracked as exp, then sublevel, then level, in line with the
        /// SocialItemStatic rows.
        /// </summary>
        public int social_exp;
        
        public int social_sublevel;

        public int social_level;

        public int inapps_count;

        public int login_guest_count;
        
        public int login_viber_count;

        /// <summary>
        /// This is compared with the RateUs constants loaded from the server.
        /// </summary>
        public int rate_accept;

        public long rate_accept_timestamp;
    }
}
