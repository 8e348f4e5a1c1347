/*
 * Calls the SDK's storage and text helpers directly, without a game session: the encrypted
 * envelope, ini and cfg parsing, the user database, the statistics queue and a few string and JSON
 * helpers. xUnit makes a new instance for each test, so each test gets its own temporary
 * directory, created in the constructor and deleted in Dispose. The database tests point the SDK's
 * static paths into that directory before their first call. Tests that change static or per-thread
 * values restore them, because these values outlive the test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using ltbasesdk;
using ltbasesdk_statistics;
using Xunit;

namespace Tests
{
    /// <summary>The SDK's own stores: envelope, ini and cfg files, user database, statistics queue; the text rules they rest on.</summary>
    public class StoreTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no hyphens, so parallel test instances
        /// never share a directory.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ltstore-" + Guid.NewGuid().ToString("N"));

        public StoreTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // Recursive, because the tests leave ini, cfg and database files behind.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EnvelopeRoundTripsWithBothKeys()
        {
            // Non-ASCII text and the characters '+', '/' and '=' check that encoding and any
            // Base64 step survive the round trip.
            string json = "{\"service\":\"palm.platform.ucenter.init\",\"text\":\"中文+/=\"}";
            string sealedText = LTBaseSdkDes.LTBASE_Encrypt(json);
            Assert.NotEqual(json, sealedText);
            Assert.Equal(json, LTBaseSdkDes.LTBASE_Decrypt(sealedText));

            string key = "ac1#^&$@";
            string data = LTBaseSdkDes.LTBASE_EncryptDataKey(json, key);
            // The data key sealed with the default key must decrypt back to itself with the
            // default decrypt.
            Assert.Equal(key, LTBaseSdkDes.LTBASE_Decrypt(LTBaseSdkDes.EncryptByDESFromdefKey(key)));
            Assert.Equal(json, LTBaseSdkDes.LTBASE_DecryptDataKey(data, key));
            // The wrong key must not give back the original text.
            Assert.NotEqual(json, LTBaseSdkDes.LTBASE_DecryptDataKey(data, "other#k1"));
            // Empty input and input that is not hex both come back as an empty string.
            Assert.Equal("", LTBaseSdkDes.LTBASE_Decrypt(""));
            Assert.Equal("", LTBaseSdkDes.LTBASE_Decrypt("not hex"));
        }

        [Fact]
        public void IniReadsSectionsAndWritesBack()
        {
            string ini = Path.Combine(dir, "t.ini");
            // The file uses '\n' line ends, a value containing '=', a comment line and spaces
            // around '='.
            File.WriteAllText(ini, "[A]\nkey=a=1\n; note\n[B]\nkey = 中文\n");
            // Only the first '=' splits key from value, so "a=1" is kept whole.
            Assert.Equal("a=1", ConfigIni.ReadIniData("A", "key", "", ini));
            Assert.Equal("中文", ConfigIni.ReadIniData("B", "key", "", ini));
            // A key that is missing returns the default passed in, here "".
            Assert.Equal("", ConfigIni.ReadIniData("B", "missing", "", ini));
            Assert.True(ConfigIni.WriteIniData("B", "added", "x", ini));
            Assert.True(ConfigIni.WriteIniData("A", "key", "2", ini));
            Assert.Equal("x", ConfigIni.ReadIniData("B", "added", "", ini));
            Assert.Equal("2", ConfigIni.ReadIniData("A", "key", "", ini));
            // Writing back keeps lines it does not understand, such as comments.
            Assert.Contains("; note", File.ReadAllText(ini));
        }

        [Fact]
        public void CfgKeepsValuesWithEqualsSignsAndTakesARepeatedKeyOnce()
        {
            string cfg = Path.Combine(dir, "t.cfg");
            File.WriteAllText(cfg, "[A]\nurl=http://h/p?x=1&y=2\nkey=a\n[B]\nkey=b\n");
            Configcfg read = new Configcfg(cfg);
            // As with ini, only the first '=' splits, so a query string stays whole.
            Assert.Equal("http://h/p?x=1&y=2", read.keyVal["url"]);
            // Keys are not qualified by section, and the later [B] value is the one kept.
            Assert.Equal("b", read.keyVal["key"]);
        }

        [Fact]
        public void UrlEncodingLocalesAndJsonMapsKeepEveryCharacterAndValue()
        {
            // Tab, newline and a non-ASCII letter must all survive encoding and decoding.
            Assert.Equal("a\tb\né", Uri.UnescapeDataString(OBRARAUtils.UrlEncode("a\tb\né")));
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // CurrentCulture is per thread, hence the finally that restores it for other
                // tests.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                // The invariant culture has no region, and the locale comes back empty.
                Assert.Equal("", OBRARAUtils.getLocale());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Dictionary<string, object> map = OBRARAUtils.JsonObjectToHashMap(JsonMapper.ToObject("{\"a\":null,\"b\":1}"));
            // A JSON null stays null, while a number becomes its string form "1".
            Assert.Null(map["a"]);
            Assert.Equal("1", map["b"]);
        }

        [Fact]
        public void UserDatabaseStoresUpdatesAndDeletesUsers()
        {
            DbAccess.appDBPath = "Data Source=" + Path.Combine(dir, "ralroro_sdk.db");
            // The apostrophe in the name checks that the name reaches the database without
            // breaking the query.
            LTUserInfo user = new LTUserInfo { UserID = "7", UserName = "o'neil", UserType = 1, UserLoginTime = "20240101" };
            LTUserInfoDatabase.save(user);
            user.UserLoginTime = "20250101";
            // A second save of the same UserID updates the row. The list below still holds one
            // "7", with the later login time.
            LTUserInfoDatabase.save(user);
            LTUserInfoDatabase.save(new LTUserInfo { UserID = "8", UserName = "b", UserLoginTime = "20230101" });

            Assert.Equal(new[] { "7", "8" }, LTUserInfoDatabase.getUserInfoList(false, false).ConvertAll(u => u.UserID));
            LTUserInfo read = LTUserInfoDatabase.getUserInfo("o'neil");
            Assert.Equal(1, read.UserType);
            Assert.Equal("20250101", read.UserLoginTime);
            // With the second flag set, only user 8 remains in the list.
            Assert.Equal(new[] { "8" }, LTUserInfoDatabase.getUserInfoList(false, true).ConvertAll(u => u.UserID));

            LTUserInfoDatabase.deleteforid("7");
            Assert.Null(LTUserInfoDatabase.getUserInfo_id("7"));
            LTUserInfoDatabase.DeleteAll();
            Assert.Empty(LTUserInfoDatabase.getUserInfoList(false, false));
        }

        [Fact]
        public void StatisticsQueueMarksSendsAndDeletesRows()
        {
            LTStatisticsDB.DB_Name = "Data Source=" + Path.Combine(dir, "stat.db");
            LTStatisticsDBOption store = LTStatisticsDBOption.GetInstance();
            // An empty queue gives null, not an empty list.
            Assert.Null(LTStatisticsDBOption.queryStatisticsInfo("0"));
            store.addStatisticsInfo("4010", "k1", "{\"a\":1}", "0");
            store.addStatisticsInfo("4012", "k2", "{}", "0");

            // Returns the ids of both queued rows. Marking ids[0] moves the {"a":1} row to status
            // "1", so it is the k1 row.
            string[] ids = new LTStatisticsData().getStatisticsLogsInfo(4010, "k1", "{}", "0");
            Assert.Equal(2, ids.Length);
            store.updataStatisticsInfoMore(new[] { ids[0] }, "1");
            Assert.Equal("4012", (string)LTStatisticsDBOption.queryStatisticsInfo("0")[0]["INFOID"]);
            Assert.Equal("{\"a\":1}", (string)LTStatisticsDBOption.queryStatisticsInfo("1")[0]["INFOVAL"]);
            // Deleting the two ids empties both statuses, so no other row was added along the way.
            store.deleteStatisticsInfoMore(ids);
            Assert.Null(LTStatisticsDBOption.queryStatisticsInfo("0"));
            Assert.Null(LTStatisticsDBOption.queryStatisticsInfo("1"));
        }

        [Fact]
        public void StatisticsServerReplySetsThePageSizeAndAnErrorReplyFails()
        {
            int pageSize = LTStatisticsData.mPageSize;
            LTStatisticsData data = new LTStatisticsData();
            // A reply with an error code is refused.
            Assert.False(data.saveServerLogInfo("{\"errorCode\":\"1001\"}"));
            Assert.True(data.saveServerLogInfo("{\"pagesize\":5,\"url\":\"\",\"version\":\"1.0\"}"));
            Assert.Equal(5, LTStatisticsData.mPageSize);
            // mPageSize is static, so it is put back for later tests in the same process.
            LTStatisticsData.mPageSize = pageSize;
        }
    }
}
