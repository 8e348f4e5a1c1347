/*
 * Stores logged-in user records in the UserInfo table of a SQLite database reached through
 * DbAccess. save writes one LTUserInfo as an update or an insert keyed by user id. The getters
 * build SQL text, run it and turn each row into an LTUserInfo through build, and the delete
 * methods remove rows by id, by name or all at once. Each query or delete method creates its own
 * DbAccess and calls CloseSqlConnection when done; the query methods also do so after a caught
 * error. Strings placed inside SQL literals go through escapeSqlValue first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace ltbasesdk
{
    public class LTUserInfoDatabase
    {
        /// <summary>
        /// All SQL in this class targets this table name.
        /// </summary>
        public const string TABLE_NAME = "UserInfo";
        public const string DEFAULT_SORT_ORDER = "sort asc";

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and after concatenation it appears as the empty
        /// literal ''.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /***
         * 保存登录用户信息
         */
        public static void save(LTUserInfo userinfo)
        {
            // userinfo must not be null, because this ToString call runs outside the try.
            LTBaseSdkLog.Log(" save  userinfo = " + userinfo.ToString());
            DbAccess db = new DbAccess();
            try
            {
                StringBuilder sb = new StringBuilder();
                // Looks up an existing row by user id; for example, user id ab'c yields select *
                // from UserInfo where userid = 'ab''c'.
                sb.Append("select * from ").Append(TABLE_NAME).Append(" where ")
                .Append(Columns.USERID).Append(" = ")
                .Append("'" + escapeSqlValue(userinfo.UserID) + "'");

                // The reader is closed inside the using block, after the update or insert has run
                // and before the connection is closed.
                using (SqliteDataReader reader = db.ExecuteQuery(sb.ToString()))
                {
                    // Any row with this user id leads to an update of that row; otherwise a new
                    // row is inserted, so save works as an upsert keyed on userid.
                    if (reader != null && reader.HasRows)
                    {
                        // The 27 column names and the 27 values pair by position. A new field must
                        // go in at the same index in both arrays, in both branches.
                        String[] columns = new String[] { Columns.USERID, Columns.USERPWD, Columns.USERTOKEN,
                        Columns.USERID_OTHER,Columns.USERTOKEN_OTHER, Columns.USERNAME, Columns.USERNICK, Columns.USEREMAIL, Columns.USERPHONE, Columns.USERHEADURL,
                        Columns.USERETYPE,Columns.USERLOGINTYPE, Columns.USERLOGINFLAG, Columns.UPDATETIME,Columns.USERRANDMDEVICEID,
                        Columns.USERRETURNJSON, Columns.ORIGINALUSERTYPE, Columns.CURRENTUSERTYPE, Columns.USERLOGINOTHERTYPE,
                        Columns.USERTHIRDTYPE, Columns.USERLOGINTOKEN, Columns.USERPLATFORMID, Columns.USERDEVICETYPE, Columns.USERSNID,
                        Columns.SDKEXTPARAM, Columns.VIEWNAME, Columns.VIEWTYPE };
                        // The password is passed through OBRARAUtils.base64encode. UserType,
                        // UserLoginFlag and UserLoginOtherType are written as ToString text,
                        // UserLoginTime fills the updatetime column used for ordering, and a null
                        // UserReturnJson is stored as an empty string.
                        String[] values = new String[] { userinfo.UserID, OBRARAUtils.base64encode(userinfo.UserPwd), userinfo.UserToken,
                            userinfo.UserOtherID, userinfo.UserOtherToken,  userinfo.UserName, userinfo.UserNick, userinfo.UserEmail, userinfo.UserPhone, userinfo.UserHeadUrl,
                            userinfo.UserType.ToString(), userinfo.UserLoginType, userinfo.UserLoginFlag.ToString(), userinfo.UserLoginTime,
                            userinfo.UserRandomDeviceId,  userinfo.UserReturnJson == null?"":userinfo.UserReturnJson.ToString(),
                            userinfo.OriginalUserType, userinfo.CurrentUserType, userinfo.UserLoginOtherType.ToString(), userinfo.UserThirdType,
                            userinfo.UserLoginToken, userinfo.UserPlatformID, userinfo.UserDeviceType, userinfo.UserSnid,
                            userinfo.SdkExtParam, userinfo.ViewName, userinfo.ViewType};

                        // The last two arguments select the row to update by its userid.
                        db.UpdateInto(TABLE_NAME, columns, values, Columns.USERID, userinfo.UserID);
                    }
                    else
                    {
                        String[] columns = new String[] { Columns.USERID, Columns.USERPWD, Columns.USERTOKEN,
                        Columns.USERID_OTHER,Columns.USERTOKEN_OTHER,Columns.USERNAME, Columns.USERNICK, Columns.USEREMAIL, Columns.USERPHONE, Columns.USERHEADURL,
                        Columns.USERETYPE,Columns.USERLOGINTYPE, Columns.USERLOGINFLAG, Columns.UPDATETIME,Columns.USERRANDMDEVICEID,
                        Columns.USERRETURNJSON, Columns.ORIGINALUSERTYPE, Columns.CURRENTUSERTYPE, Columns.USERLOGINOTHERTYPE,
                        Columns.USERTHIRDTYPE, Columns.USERLOGINTOKEN, Columns.USERPLATFORMID, Columns.USERDEVICETYPE, Columns.USERSNID,
                        Columns.SDKEXTPARAM, Columns.VIEWNAME, Columns.VIEWTYPE };
                        String[] values = new String[] { userinfo.UserID, OBRARAUtils.base64encode(userinfo.UserPwd),
                            userinfo.UserToken, userinfo.UserOtherID, userinfo.UserOtherToken,userinfo.UserName, userinfo.UserNick, userinfo.UserEmail, userinfo.UserPhone, userinfo.UserHeadUrl,
                            userinfo.UserType.ToString(), userinfo.UserLoginType, userinfo.UserLoginFlag.ToString(), userinfo.UserLoginTime,
                            userinfo.UserRandomDeviceId, userinfo.UserReturnJson == null ?"": userinfo.UserReturnJson.ToString(),
                            userinfo.OriginalUserType, userinfo.CurrentUserType, userinfo.UserLoginOtherType.ToString(), userinfo.UserThirdType,
                            userinfo.UserLoginToken, userinfo.UserPlatformID, userinfo.UserDeviceType, userinfo.UserSnid,
                            userinfo.SdkExtParam, userinfo.ViewName, userinfo.ViewType};

                        // Same columns and values as the update branch, written as a new row.
                        db.InsertIntoSpecific(TABLE_NAME, columns, values);
                    }
                    reader.Close();
                }
                db.CloseSqlConnection();
            }
            catch (Exception e)
            {
                // Errors are only logged; the caller gets no sign that the record was not saved.
                LTBaseSdkLog.Log("error ==== " + e.Message);
                db.CloseSqlConnection();
            }
        }

        /**
         * 获取最近登录所有用户信息
         */
        public static List<LTUserInfo> getUserInfoList(bool loginflag, bool logintype)
        {
            List<LTUserInfo> userList = new List<LTUserInfo>();
            DbAccess db = new DbAccess();
            StringBuilder sbder = new StringBuilder();
            sbder.Append("select * from ").Append(TABLE_NAME);
            // The filters combine into one WHERE clause: loginflag adds userloginflag = 0,
            // logintype adds usertype = 0, and both together give select * from UserInfo where
            // userloginflag = 0 and usertype = 0 order by updatetime desc.
            if (loginflag)
            {
                sbder.Append(" where ").Append(Columns.USERLOGINFLAG).Append(" = ")
                    .Append(0);
                if (logintype)
                {
                    sbder.Append(" and ").Append(Columns.USERETYPE).Append(" = ")
                        .Append(0);
                }
            }
            else if (logintype)
            {
                sbder.Append(" where ").Append(Columns.USERETYPE).Append(" = ")
                    .Append(0);
            }
            // Rows come back ordered by updatetime descending; save fills that column from
            // UserLoginTime.
            sbder.Append(" order by ").Append(Columns.UPDATETIME).Append(" desc ");

            try
            {
                // A query that throws is caught below, and the connection is closed in either
                // case.
                using (SqliteDataReader reader = db.ExecuteQuery(sbder.ToString()))
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            // Each row becomes one LTUserInfo through build. If build throws
                            // partway, the rows read so far stay in the returned list.
                            userList.Add(build(reader));
                        }
                    }
                    reader.Close();
                }
                db.CloseSqlConnection();
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("error ==== " + e.Message);
                db.CloseSqlConnection();
            }
            // Never null: an empty result and an error both give an empty or partial list.
            return userList;
        }

        public static LTUserInfo getUserInfo(String UserName)
        {
            // Returns the first row whose username matches, or null when none matches or the query
            // fails. When names repeat, only the first row the reader returns is used.
            LTUserInfo userInfo = null;
            DbAccess db = new DbAccess();
            try
            {
                StringBuilder sbder = new StringBuilder();
                sbder.Append("select * from ").Append(TABLE_NAME).Append(" where ")
                .Append(Columns.USERNAME).Append(" = ")
                .Append("'" + escapeSqlValue(UserName) + "'");
                using (SqliteDataReader reader = db.ExecuteQuery(sbder.ToString()))
                {
                    if (reader != null && reader.Read())
                    {
                        userInfo = build(reader);
                    }
                    reader.Close();
                }
                db.CloseSqlConnection();
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("error ==== " + e.Message);
                db.CloseSqlConnection();
            }
            return userInfo;
        }

        public static LTUserInfo getUserInfo_id(String userid)
        {
            // Same as getUserInfo, but matched on userid, the key save uses for its
            // update-or-insert.
            LTUserInfo userInfo = null;
            DbAccess db = new DbAccess();
            try
            {
                StringBuilder sbder = new StringBuilder();
                sbder.Append("select * from ").Append(TABLE_NAME).Append(" where ")
                .Append(Columns.USERID).Append(" = ")
                .Append("'" + escapeSqlValue(userid) + "'");

                using (SqliteDataReader reader = db.ExecuteQuery(sbder.ToString()))
                {
                    if (reader != null && reader.Read())
                    {
                        userInfo = build(reader);
                    }
                    reader.Close();
                }
                db.CloseSqlConnection();
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log("error ==== " + e.Message);
                db.CloseSqlConnection();
            }
            return userInfo;
        }

        public static void deleteforid(String userid)
        {
            DbAccess db = new DbAccess();
            // An empty or null id deletes nothing, but the connection is still opened and closed.
            if (!OBRARAUtils.isEmpty(userid))
            {
                String[] values = new String[] { userid };
                // The condition goes in as parallel one-element arrays of column name and value.
                db.Delete(TABLE_NAME, new String[] { Columns.USERID }, values);
            }
            db.CloseSqlConnection();
        }

        public static void delete(String username)
        {
            DbAccess db = new DbAccess();
            // Matches on username rather than userid. An empty or null name deletes nothing.
            if (!OBRARAUtils.isEmpty(username))
            {
                String[] values = new String[] { username };
                db.Delete(TABLE_NAME, new String[] { Columns.USERNAME }, values);
            }
            db.CloseSqlConnection();
        }

        /**
         * 删除所有用户信息
         */
        public static void DeleteAll()
        {
            DbAccess db = new DbAccess();
            db.DeleteContents(TABLE_NAME);
            db.CloseSqlConnection();
        }

        /// <summary>
        /// Reads the row the reader is currently on, so callers must call Read first. Columns are
        /// found by name with GetOrdinal, so the order of select * does not matter, but all 27
        /// columns must be present in the result.
        /// </summary>
        public static LTUserInfo build(SqliteDataReader sqliteDataReader)
        {
            LTBaseSdkLog.Log(" build  cursor = " + sqliteDataReader.ToString());

            int idxuserId = sqliteDataReader.GetOrdinal(Columns.USERID);
            int idxuserPwd = sqliteDataReader.GetOrdinal(Columns.USERPWD);
            int idxuserToken = sqliteDataReader.GetOrdinal(Columns.USERTOKEN);

            int idxotheruserId = sqliteDataReader.GetOrdinal(Columns.USERID_OTHER);
            int idxotheruserToken = sqliteDataReader.GetOrdinal(Columns.USERTOKEN_OTHER);
            int idxuserName = sqliteDataReader.GetOrdinal(Columns.USERNAME);
            int idxuserNick = sqliteDataReader.GetOrdinal(Columns.USERNICK);
            int idxuserEmail = sqliteDataReader.GetOrdinal(Columns.USEREMAIL);
            int idxuserPhone = sqliteDataReader.GetOrdinal(Columns.USERPHONE);
            int idxuserHeadUrl = sqliteDataReader.GetOrdinal(Columns.USERHEADURL);
            int idxuserType = sqliteDataReader.GetOrdinal(Columns.USERETYPE);
            int idxuserLoginType = sqliteDataReader.GetOrdinal(Columns.USERLOGINTYPE);
            int idxLoginFlag = sqliteDataReader.GetOrdinal(Columns.USERLOGINFLAG);
            int idxupdateTime = sqliteDataReader.GetOrdinal(Columns.UPDATETIME);
            int idxuserRandomDeviceId = sqliteDataReader.GetOrdinal(Columns.USERRANDMDEVICEID);
            int idxoriginalUserType = sqliteDataReader.GetOrdinal(Columns.ORIGINALUSERTYPE);
            int idxcurrentUserType = sqliteDataReader.GetOrdinal(Columns.CURRENTUSERTYPE);
            int idxuserReturnJson = sqliteDataReader.GetOrdinal(Columns.USERRETURNJSON);
            int idxuserLoginOtherType = sqliteDataReader.GetOrdinal(Columns.USERLOGINOTHERTYPE);
            int idxuserThirdType = sqliteDataReader.GetOrdinal(Columns.USERTHIRDTYPE);
            int idxuserLoginToken = sqliteDataReader.GetOrdinal(Columns.USERLOGINTOKEN);
            int idxuserPlatformId = sqliteDataReader.GetOrdinal(Columns.USERPLATFORMID);
            int idxuserDeviceType = sqliteDataReader.GetOrdinal(Columns.USERDEVICETYPE);
            int idxuserSnid = sqliteDataReader.GetOrdinal(Columns.USERSNID);
            int idxsdkExtParam = sqliteDataReader.GetOrdinal(Columns.SDKEXTPARAM);
            int idxviewName = sqliteDataReader.GetOrdinal(Columns.VIEWNAME);
            int idxviewType = sqliteDataReader.GetOrdinal(Columns.VIEWTYPE);
            // These two log lines only report ordinal positions and do not affect the result.
            LTBaseSdkLog.Log(" build  idxuserLoginOtherType = " + idxuserLoginOtherType + "  idxuserLoginToken = " + idxuserLoginToken);
            LTBaseSdkLog.Log(" build  idxuserThirdType = " + idxuserThirdType + "  idxuserLoginToken = " + idxuserLoginToken);

            LTUserInfo userInfo = new LTUserInfo();
            userInfo.UserID = sqliteDataReader.GetString(idxuserId);
            // Reverses the OBRARAUtils.base64encode step applied in save.
            userInfo.UserPwd = OBRARAUtils.Base64Decode(sqliteDataReader.GetString(idxuserPwd));
            userInfo.UserToken = sqliteDataReader.GetString(idxuserToken);
            userInfo.UserOtherID = sqliteDataReader.GetString(idxotheruserId);
            userInfo.UserOtherToken = sqliteDataReader.GetString(idxotheruserToken);
            userInfo.UserName = sqliteDataReader.GetString(idxuserName);
            userInfo.UserNick = sqliteDataReader.GetString(idxuserNick);
            userInfo.UserEmail = sqliteDataReader.GetString(idxuserEmail);
            userInfo.UserPhone = sqliteDataReader.GetString(idxuserPhone);
            userInfo.UserHeadUrl = sqliteDataReader.GetString(idxuserHeadUrl);
            // Integer read of a value that save wrote through ToString; the same holds for
            // UserLoginFlag and UserLoginOtherType below.
            userInfo.UserType = sqliteDataReader.GetInt32(idxuserType);
            userInfo.UserLoginType = sqliteDataReader.GetString(idxuserLoginType);
            userInfo.UserLoginFlag = sqliteDataReader.GetInt32(idxLoginFlag);
            userInfo.UserLoginTime = sqliteDataReader.GetString(idxupdateTime);
            // This column holds an empty string when save was given a null UserReturnJson.
            userInfo.UserReturnJson = sqliteDataReader.GetString(idxuserReturnJson);
            userInfo.UserRandomDeviceId = sqliteDataReader.GetString(idxuserRandomDeviceId);

            userInfo.OriginalUserType = sqliteDataReader.GetString(idxoriginalUserType);
            userInfo.CurrentUserType = sqliteDataReader.GetString(idxcurrentUserType);
            userInfo.UserLoginOtherType = sqliteDataReader.GetInt32(idxuserLoginOtherType);
            userInfo.UserThirdType = sqliteDataReader.GetString(idxuserThirdType);
            userInfo.UserLoginToken = sqliteDataReader.GetString(idxuserLoginToken);
            userInfo.UserPlatformID = sqliteDataReader.GetString(idxuserPlatformId);
            userInfo.UserDeviceType = sqliteDataReader.GetString(idxuserDeviceType);
            userInfo.UserSnid = sqliteDataReader.GetString(idxuserSnid);
            userInfo.SdkExtParam = sqliteDataReader.GetString(idxsdkExtParam);
            userInfo.ViewName = sqliteDataReader.GetString(idxviewName);
            userInfo.ViewType = sqliteDataReader.GetString(idxviewType);


            LTBaseSdkLog.Log(" build  userinfo = " + userInfo.ToString());

            return userInfo;
        }


        /// <summary>
        /// Column names shared by the SQL text in save, the queries and build; they must match the
        /// table's column names exactly.
        /// </summary>
        public class Columns
        {
            public const string _ID = "_id";

            public const string USERID = "userid";
            public const string USERPWD = "userpwd";
            public const string USERTOKEN = "usertoken";

            public const string USERID_OTHER = "userid_other";
            public const string USERTOKEN_OTHER = "usertoken_other";
            public const string USERNAME = "username";
            public const string USERNICK = "usernick";
            public const string USEREMAIL = "useremail";
            public const string USERPHONE = "userphone";
            public const string USERHEADURL = "userheadurl";

            public const string USERETYPE = "usertype";
            public const string USERLOGINTYPE = "userlogintype";
            public const string USERLOGINFLAG = "userloginflag";
            public const string USERRANDMDEVICEID = "userrandomDeviceId";
            public const string UPDATETIME = "updatetime";

            public const string ORIGINALUSERTYPE = "originalusertype";
            public const string CURRENTUSERTYPE = "currentusertype";
            public const string USERLOGINOTHERTYPE = "userloginothertype";
            public const string USERTHIRDTYPE = "thirdtype";
            public const string USERLOGINTOKEN = "userlogintoken";
            public const string USERPLATFORMID = "userplatformid";

            public const string USERRETURNJSON = "returnjson";
            public const string USERDEVICETYPE = "userDeviceType";
            public const string USERSNID = "userSnid";
            public const string SDKEXTPARAM = "sdkExtParam";
            public const string VIEWNAME = "viewName";
            public const string VIEWTYPE = "viewType";

            // Metadata
            public const string _COUNT = "_count";
            /// <summary>
            /// The private constructor keeps this class a holder of constants only.
            /// </summary>
            private Columns()
            {
            }
        }
    }
}
