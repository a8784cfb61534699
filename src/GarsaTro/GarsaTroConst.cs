/*
 * Gathers the shared vocabulary of the GarsaTro code in one class: enums for package kinds, player
 * states, player creation, login actions and network states, plus static lookup tables and fixed
 * values. The enums carry no explicit numbers, so each member's underlying value is its position.
 * Reordering or inserting members shifts the values after it.
 */
using System.Collections.Generic;

namespace GarsaTro
{
    public class GarsaTroConst
    {
        public enum PackageType
        {
            Once,
            Loop,
            Random,
            Weight,
            Nvn,
            Raid,
            ExtraEnemy,
            Equip,
            Library
        }

        public enum PlayerState
        {
            Disconnect,
            Connecting,
            Connected,
            ConnectError,
            Registering,
            Registered,
            Logining,
            LoginError,
            MySelf,
            Pve,
            Nvn,
            Raid
        }

        public enum PlayerType
        {
            UICreate,
            AutoCreate
        }

        public enum LoginType
        {
            Register,
            Login,
            FindPassword,
        }

        public enum NetworkState
        {
            Default,
            Connecting,
            Connected,
            Disconnect
        }

        /// <summary>
        /// Maps a display name to a host string. The default comparer is ordinal, so lookups are
        /// case-sensitive. As a public static field the table can be changed at runtime, and every
        /// reader sees the change.
        /// </summary>
        public static Dictionary<string, string> ServerDictionary = new Dictionary<string, string>()
        {
            {"Game Server", "203.0.113.10"},
            {"Bob Server", "172.16.1.100"},
            {"Carol Server", "172.16.1.102" },
            {"Walnut Server", "172.16.1.110" },
            {"Local Server", "127.0.0.1" }
        };

        /// <summary>
        /// Maps a UI label to a function-name string. Like the other tables, keys must be unique or
        /// the initializer throws when the class is first used.
        /// </summary>
        public static Dictionary<string, string> UIGlobalFunctionDictionary = new Dictionary<string, string>()
        {
            {"Add Player", "AddPlayer"}
        };

        public static Dictionary<string, string> UIFunctionDictionary = new Dictionary<string, string>()
        {
            {"Connect", "Connect"},
            {"Register", "Register"},
            {"Login", "Login"},
            {"Select Terrain", "SelectTerrain"}
        };

        /// <summary>
        /// Equals int.MaxValue. Constants are copied into compiled callers, so changing any const
        /// here needs dependent assemblies rebuilt.
        /// </summary>
        public const int USER_COUNT_RANDOM = int.MaxValue;
        public const int SERVER_PORT = 9933;
        public const string SERVER_ZONE = "BasicExamples";
        public const string LOGIN_COMMAND = "CM20140120";
        public const int PLAYER_AUTO_TICK_TIME = 2;
        public const int PLAYER_AUTO_ONLINE_TIME = 60;
        public const int PLAYER_AUTO_ONLINE_SEND_PACKAGE_DELTA = 30;
        public const int PLAYER_AUTO_CREATE_TIME = 5;
        public const int PLAYER_MAX_ONLINE_COUNT = 1;

        public const string PACKAGERECORDER_DIRPATH = "PackageRecorder";

        public const string SK_SelectServer = "GarsaTro_SelectServer";


    }
}
