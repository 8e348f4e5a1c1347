/*
 * Carries a game role's details as text: a send type, role id and name, server id and name, level,
 * VIP level, union, create time, level time and an extension value, each behind a get/set
 * property. Three static properties hold the send-type codes "0", "1" and "2" for change, login
 * and register. Nothing ties Sendtype to those codes; it accepts any text.
 */
namespace ltbasesdk
{
    public class LTRoleInfo
    {

        /// <summary>
        /// These static fields are shared by every instance, and their properties have public
        /// setters. Assigning a new code changes it for all later readers of that property, not
        /// just one role.
        /// </summary>
        private static string lTROLE_SENDTYPE_CHANGE = "0";
        private static string lTROLE_SENDTYPE_LOGIN = "1";
        private static string lTROLE_SENDTYPE_REGISTER = "2";

        /// <summary>
        /// Expected to hold one of the three codes, but any text, null included, is stored as
        /// given.
        /// </summary>
        private string sendtype;

        private string roleId;

        private string roleName;

        private string gameServerId;

        private string gameServerName;

        /// <summary>
        /// Levels and times are kept as text with no format check, so "10" and "010" are different
        /// values.
        /// </summary>
        private string roleLv;

        private string roleVipLv;

        private string roleLaborunion;

        private string roleCreateTime;

        private string roleLevelMTime;



        private string extension;

        /// <summary>
        /// A static property over a mutable field rather than a constant. Code that compares
        /// Sendtype against it sees whatever value was last assigned.
        /// </summary>
        public static string LTROLE_SENDTYPE_CHANGE
        {
            get
            {
                return lTROLE_SENDTYPE_CHANGE;
            }
            set
            {
                lTROLE_SENDTYPE_CHANGE = value;
            }
        }

        public static string LTROLE_SENDTYPE_LOGIN
        {
            get
            {
                return lTROLE_SENDTYPE_LOGIN;
            }
            set
            {
                lTROLE_SENDTYPE_LOGIN = value;
            }
        }

        public static string LTROLE_SENDTYPE_REGISTER
        {
            get
            {
                return lTROLE_SENDTYPE_REGISTER;
            }
            set
            {
                lTROLE_SENDTYPE_REGISTER = value;
            }
        }

        public string Sendtype
        {
            get
            {
                return sendtype;
            }
            set
            {
                sendtype = value;
            }
        }

        public string RoleId
        {
            get
            {
                return roleId;
            }
            set
            {
                roleId = value;
            }
        }

        public string RoleName
        {
            get
            {
                return roleName;
            }
            set
            {
                roleName = value;
            }
        }

        public string GameServerId
        {
            get
            {
                return gameServerId;
            }
            set
            {
                gameServerId = value;
            }
        }

        public string GameServerName
        {
            get
            {
                return gameServerName;
            }
            set
            {
                gameServerName = value;
            }
        }

        public string RoleLv
        {
            get
            {
                return roleLv;
            }
            set
            {
                roleLv = value;
            }
        }

        public string RoleVipLv
        {
            get
            {
                return roleVipLv;
            }
            set
            {
                roleVipLv = value;
            }
        }

        public string RoleLaborunion
        {
            get
            {
                return roleLaborunion;
            }
            set
            {
                roleLaborunion = value;
            }
        }

        public string RoleCreateTime
        {
            get
            {
                return roleCreateTime;
            }
            set
            {
                roleCreateTime = value;
            }
        }

        public string RoleLevelMTime
        {
            get
            {
                return roleLevelMTime;
            }
            set
            {
                roleLevelMTime = value;
            }
        }

        public string Extension
        {
            get
            {
                return extension;
            }
            set
            {
                extension = value;
            }
        }

        
    }
}
