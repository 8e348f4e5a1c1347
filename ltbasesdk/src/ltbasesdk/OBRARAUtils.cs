/*
 * Static helpers shared across the SDK: a small key-value store saved as a JSON file, readers for
 * config files under streaming assets, encoding helpers, device and locale lookups, and query
 * string parsing. The store keeps every value as a string in Dic_Value.
 * InitLocalDataPersistentStorage sets the folder and file names under
 * Application.persistentDataPath and loads the file, and each Set call rewrites the whole file.
 * The PlayerPrefs-style wrappers and getLogDeviceId sit on this store, so it must be initialized
 * before they write. Config reads return fallback strings instead of throwing when files or keys
 * are missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

namespace ltbasesdk
{
    public class OBRARAUtils
    {
        /// <summary>
        /// Source characters for CreateSecretKey; each key character is one entry of this array.
        /// </summary>
        private static char[] secretKeyAlphabet =
        {
            'a', 'c', 'e', 'g', 'i', 'k', 'm', 'o', 'q', 's', 'u', 'w', 'y', '0', '1', '2', '3', '4', '5', '6', '7', '8',
            '9', '*', '#', '^', '&', '$', '@'
        };

        #region PlayerPrefs替换

        /// <summary>
        /// Both stay null until InitLocalDataPersistentStorage runs, and the FileName and
        /// FolderName properties below depend on them.
        /// </summary>
        private static string mFolderName;
        private static string mFileName;

        #region Local_Data

        private static string FileName
        {
            get { return Path.Combine(FolderName, mFileName); }
        }

        private static string FolderName
        {
            get { return Path.Combine(Application.persistentDataPath, mFolderName); }
        }

        #endregion

        /// <summary>
        /// In-memory copy of the store. Every read is served from here, never from the file.
        /// </summary>
        private static Dictionary<string, string> Dic_Value = new Dictionary<string, string>();

        public static void InitLocalDataPersistentStorage(string pFolderName, string pFileName)
        {
            mFolderName = pFolderName;
            mFileName = pFileName;
            // Clearing before Read means a second init with other names replaces the loaded data
            // instead of merging it. It also keeps Read's Add calls from meeting keys left by an
            // earlier load.
            Dic_Value.Clear();
            Read();
        }

        //读取本地文件数据到内存中
        private static void Read()
        {
            // The folder is created even when only reading. A missing file leaves the store empty.
            if (!Directory.Exists(FolderName))
            {
                Directory.CreateDirectory(FolderName);
            }

            //读取文件内部的持久化数据
            if (File.Exists(FileName))
            {
                FileStream fileStream = new FileStream(FileName, FileMode.Open);
                StreamReader sr = new StreamReader(fileStream);
                try
                {
                    // A parse failure is logged as a warning and keeps any entries added before
                    // the failure. Each value is stored as its ToString text.
                    string json = sr.ReadToEnd();
                    JsonData json_Temp = JsonMapper.ToObject(json);
                    foreach (string item in json_Temp.Keys)
                    {
                        Dic_Value.Add(item, json_Temp[item].ToString());
                    }
                }
                catch (Exception e)
                {
                    LTBaseSdkLog.LogWarning(e.StackTrace);
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                }

                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        //保存内存数据到本地文件
        private static void Save()
        {
            //使用LitJson工具类将字典数据转为string类型
            string Json_Str = JsonMapper.ToJson(Dic_Value);
            //在对应的路径下创建需要的文件夹
            if (!Directory.Exists(FolderName))
            {
                Directory.CreateDirectory(FolderName);
            }

            // FileMode.Create truncates any existing file, so each save writes the full
            // dictionary. For example, setting one key in a store of ten keys rewrites all ten.
            FileStream stream = new FileStream(FileName, FileMode.Create);
            byte[] bytes = Encoding.UTF8.GetBytes(Json_Str);
            stream.Write(bytes, 0, bytes.Length);

            if (stream != null)
            {
                stream.Close();
            }
        }

        public static bool HasKey(string pKey)
        {
            return Dic_Value.ContainsKey(pKey);
        }

        public static string GetString(string pKey, string defaultValue)
        {
            if (HasKey(pKey))
            {
                return Dic_Value[pKey];
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Adds or overwrites the key, then saves at once. Calling this before
        /// InitLocalDataPersistentStorage leaves the path names null.
        /// </summary>
        public static void SetString(string pKey, string pValue)
        {
            if (HasKey(pKey))
            {
                Dic_Value[pKey] = pValue;
            }
            else
            {
                Dic_Value.Add(pKey, pValue);
            }

            Save();
        }


        /// <summary>
        /// SetBoolean writes "true" or "false". bool.Parse throws FormatException on any other
        /// stored text, such as a value written with SetString.
        /// </summary>
        public static bool GetBoolean(string pKey, bool defaultValue)
        {
            if (HasKey(pKey))
            {
                return bool.Parse(Dic_Value[pKey]);
            }
            else
            {
                return defaultValue;
            }
        }

        public static void SetBoolean(string pKey, bool pValue)
        {
            if (HasKey(pKey))
            {
                // The text is stored in lowercase; bool.Parse reads it back without regard to
                // case.
                Dic_Value[pKey] = pValue.ToString().ToLower();
            }
            else
            {
                Dic_Value.Add(pKey, pValue.ToString().ToLower());
            }

            Save();
        }

        #endregion

        public static void openBrower(string url)
        {
            LTBaseSdkLog.Log(" Open_Brower url = " + url);
            Application.OpenURL(url);
        }

        public static string getNotNull(string input)
        {
            if (input != null)
            {
                return input;
            }
            else
            {
                return "";
            }
        }

        public static string StringTransformation(string str)
        {
            // Null or "" becomes "-"; any other text is returned as is.
            if (string.IsNullOrEmpty(str))
            {
                return "-";
            }

            return str;
        }

        public static bool isEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string getHeaderValue(string value)
        {
            // Null or "" becomes "0".
            if (!(isEmpty(value)))
            {
                return value;
            }

            return "0";
        }

        public static string Base64Encode(string source)
        {
            return Base64Encode(Encoding.UTF8, source);
        }

        public static string Base64Encode(Encoding encodeType, string source)
        {
            // A null source returns null without touching encodeType.
            if (source == null)
            {
                return null;
            }

            string encode = string.Empty;
            byte[] bytes = encodeType.GetBytes(source);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = source;
            }

            return encode;
        }

        /// <summary>Base64解密，采用utf8编码方式解密</summary>
        /// <param name="result">待解密的密文</param>
        /// <returns>解密后的字符串</returns>
        public static string Base64Decode(string result)
        {
            return Base64Decode(Encoding.UTF8, result);
        }

        /// <summary>Base64解密</summary>
        /// <param name="encodeType">解密采用的编码方式，注意和加密时采用的方式一致</param>
        /// <param name="result">待解密的密文</param>
        /// <returns>解密后的字符串</returns>
        public static string Base64Decode(Encoding encodeType, string result)
        {
            string decode = string.Empty;
            // A malformed Base64 string throws from Convert.FromBase64String, which runs before
            // the try. Only the step from bytes to text falls back to returning the input.
            byte[] bytes = Convert.FromBase64String(result);
            try
            {
                decode = encodeType.GetString(bytes);
            }
            catch
            {
                decode = result;
            }

            return decode;
        }

        public static string CreateSecretKey()
        {
            // Builds an 8-character key. Each round draws 4 random bytes from
            // RandomNumberGenerator, reads them as an unsigned 32-bit number and takes it modulo
            // the alphabet length to pick a character. The StringBuilder capacity is set to the
            // alphabet length, which only sizes the buffer.
            int size = secretKeyAlphabet.Length;
            StringBuilder result = new StringBuilder(size);
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < 8; i++)
                {
                    random.GetBytes(buffer);
                    result.Append(secretKeyAlphabet[BitConverter.ToUInt32(buffer, 0) % (uint) size]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// base64编码
        /// </summary>
        /// <param name="message">需要编码的参数</param>
        /// <returns>
        /// base64编码后的字符串
        /// </returns>
        public static string base64encode(string message)
        {
            //如果参数不存在，返回null
            if (message == null)
            {
                return null;
            }

            // Same output as Base64Encode(string): UTF-8 bytes turned into Base64, with null
            // giving null.
            return Convert.ToBase64String(Encoding.GetEncoding("utf-8").GetBytes(message));
        }

        //读配置文件
        public static string ReadConfigCfg(string cfgname, string key)
        {
            // Returns "error" when the file is missing, "" when the file exists but lacks the key,
            // and otherwise the stored value. cfgname is appended to streamingAssetsPath without a
            // separator, so it needs its own leading slash, as in "/prop.cfg".
            string value = "error";
            string path = Application.streamingAssetsPath + cfgname;
            if (File.Exists(path))
            {
                Configcfg Cfgconfig = new Configcfg(path);
                if (Cfgconfig.keyVal.ContainsKey(key))
                {
                    value = Cfgconfig.keyVal[key];
                }
                else
                {
                    value = "";
                }
            }
            else
            {
                LTBaseSdkLog.Log(".cfg文件不存在");
            }

            return value;
        }

        public static string ReadConfigIni(string section, string key)
        {
            string configvalue = "";
            string Filepath = Application.streamingAssetsPath + "/ltbaseconfig.ini";
            string language_flag = "";
            // Only the LTTipsInfo section is localized. With UserLocale "en" the lookup goes to
            // section "LTTipsInfo_en"; without a UserLocale, the language comes from
            // GetCurrentLocalLanguage.
            if (section.Equals("LTTipsInfo"))
            {
                if (isEmpty(LTBaseDataCollector.GetInstance().UserLocale))
                {
                    language_flag = GetCurrentLocalLanguage();
                }
                else
                {
                    language_flag = LTBaseDataCollector.GetInstance().UserLocale;
                }

                section = section + "_" + language_flag;
            }

            // A missing ini file is logged and gives "".
            if (File.Exists(Filepath))
            {
                configvalue = ConfigIni.ReadIniData(section, key, "", Filepath);
            }
            else
            {
                LTBaseSdkLog.Log("ltbaseconfig.ini文件不存在");
            }

            return configvalue;
        }

        public static void WriteConfigIni(string section, string key, string value)
        {
            string Filepath = Application.streamingAssetsPath + "/ltbaseconfig.ini";
            // Writes only to an existing file; when the file is missing, the call is logged and
            // nothing is created.
            if (File.Exists(Filepath))
            {
                ConfigIni.WriteIniData(section, key, value, Filepath);
            }
            else
            {
                LTBaseSdkLog.Log("ltbaseconfig.ini文件不存在");
            }
        }

        public static string getJsonString(JsonData json, string key)
        {
            // Returns "" when the key is absent or its value is null. A present value is cast to
            // string, so it has to hold a JSON string.
            if (json.Keys.Contains(key) && json[key] != null)
            {
                return (string) json[key];
            }
            else
            {
                return "";
            }
        }

        public static string getTimeDate()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public static string getUUID()
        {
            return System.Guid.NewGuid().ToString();
        }

        public static long getTimeInMillis()
        {
            // The ticks elapsed since the Unix epoch, divided by TimeSpan.TicksPerMillisecond
            // (10,000), give Unix time in milliseconds taken from UtcNow.
            return (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerMillisecond;
        }

        public static string WebViewDataDeCode(string data)
        {
            // Both WebView codec methods return their input unchanged.
            return data;
        }

        public static string WebViewDataEnCode(string data)
        {
            return data;
        }

        public static string getLogDeviceId()
        {
            // The ID is created once as a GUID and kept in the local store, so later calls return
            // the same text for as long as that store file lasts.
            string uuid = PlayerPrefsGetString("lt_sdk_logdeviceid");
            if (isEmpty(uuid))
            {
                uuid = getUUID();
                PlayerPrefsSetString("lt_sdk_logdeviceid", uuid);
            }

            return uuid;
        }
        
        /// <summary>
        /// wininet.dll is a Windows library, so this check needs Windows. IsConnected discards the
        /// out value and uses only the returned bool.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
        public static bool IsConnected()
        {
            int i = 0;
            return InternetGetConnectedState(out i, 0);
        }

        public static void PlayerPrefsSetString(string key, string value)
        {
            SetString(key, value);
        }

        public static string PlayerPrefsGetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetMacAddress()
        {
            string macAddresses = "";
            // Stops at the first adapter that is described as "en0" or has a non-empty physical
            // address, and uses that address. If no adapter qualifies, the last adapter's empty
            // address is used; with no adapters the result is "".
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                LTBaseSdkLog.Log("GetMacAddress adapter.Description :" + adapter.Description);
                if (adapter.Description == "en0")
                {
                    macAddresses = adapter.GetPhysicalAddress().ToString();
                    break;
                }
                else
                {
                    macAddresses = adapter.GetPhysicalAddress().ToString();
                    if (macAddresses != "")
                    {
                        break;
                    }
                }
            }

            return getMacFormation(macAddresses);
        }

        private static string getMacFormation(string value)
        {
            if (value != null && value.Length > 0)
            {
                // Inserts a colon after every two characters, and i moves by 3 to step over the
                // colon just added. Example: "ABCDEFGHIJKL" becomes "AB:CD:EF:GH:IJ:KL". Null or
                // "" comes back unchanged.
                for (int i = 2; i < value.Length; i += 3)
                {
                    value = value.Insert(i, ":");
                }
            }

            return value;
        }

        public static string getServiceCodeValue(string value)
        {
            // Appends a trailing bar: "abc" gives "abc|", and null or "" gives "-|".
            if (!(isEmpty(value)))
            {
                return value + "|";
            }

            return "-|";
        }


        /// <summary>
        /// Every value is flattened to its ToString() text, and a JSON null stays null. Only
        /// JsonException is caught, and it returns whatever was added before the failure.
        /// </summary>
        public static Dictionary<string, object> JsonObjectToHashMap(JsonData jsonObj)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            try
            {
                IDictionary jsonObject = (IDictionary) jsonObj;
                foreach (string key in jsonObject.Keys)
                {
                    dic.Add(key, jsonObject[key]?.ToString());
                }
            }
            catch (JsonException e)
            {
                LTBaseSdkLog.Log(e.Message);
            }

            return dic;
        }

        public static int parseInt(string value)
        {
            int result = 0;
            // Null, empty or non-numeric text, or a number outside the Int32 range, logs the stack
            // trace and returns 0. For example, "12a" gives 0.
            try
            {
                result = Int32.Parse(value);
            }
            catch (Exception e)
            {
                LTBaseSdkLog.Log(e.StackTrace);
            }

            return result;
        }
        
        #region getCurrentLanguage

        public static string GetCurrentLocalLanguage()
        {
            // A non-empty ltbase_Default_Locals_language entry in the LTConfig section overrides
            // the system culture. This call reads a section other than LTTipsInfo, so
            // ReadConfigIni does not call back into this method.
            string dflocallanguage = ReadConfigIni("LTConfig", "ltbase_Default_Locals_language");
            LTBaseSdkLog.Log("afterlanguage dflocallanguage= " + dflocallanguage);
            if (!(isEmpty(dflocallanguage)))
            {
                return dflocallanguage;
            }

            string beforelanguage = CultureInfo.CurrentCulture.Name;
            LTBaseSdkLog.Log("beforelanguage = " + beforelanguage);
            // Chinese culture names are kept whole, e.g. "zh-CN". Other names are cut to the
            // language part, so "en-US" gives "en"; a name without a region ("en", or "" for the
            // invariant culture) stays as it is.
            if (!beforelanguage.StartsWith("zh"))
            {
                beforelanguage = beforelanguage.Split('-')[0];
            }

            return beforelanguage;
        }

        public static string getLocale()
        {
            // Uses the same trimming as GetCurrentLocalLanguage, but always reads the system
            // culture and has no config override.
            string beforelanguage = CultureInfo.CurrentCulture.Name;
            LTBaseSdkLog.Log("getLocale language = " + beforelanguage);
            if (!beforelanguage.StartsWith("zh"))
            {
                beforelanguage = beforelanguage.Split('-')[0];
            }

            return beforelanguage;
        }

        #endregion

        public static string UrlEncode(string str)
        {
            // Percent-encodes every UTF-8 byte, letters and digits included, using lowercase hex:
            // "a b" gives "%61%20%62".
            StringBuilder sb = new StringBuilder();
            byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str);
            for (int i = 0; i < byStr.Length; i++)
            {
                sb.Append(@"%" + byStr[i].ToString("x2"));
            }

            return (sb.ToString());

        }

        #region Http请求

        /// <summary>
        /// 格式化入参为字典格式
        /// </summary>
        /// <param name="formData"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetParseQuerFormData(string formData)
        {
            // Each pair is split at its first '=', so "a=1&b=x=y" gives a="1" and b="x=y"; values
            // are not URL-decoded. A pair with no '=' (an empty formData included) or a repeated
            // key throws, and the catch rethrows a plain Exception carrying only the message.
            // Pairs keyed "__VIEWSTATE" are dropped.
            try
            {
                string[] pairs = formData.Split('&');
                Dictionary<string, string> dicList = new Dictionary<string, string>();
                for (int i = 0; i <= pairs.Length - 1; i++)
                {
                    string pair = pairs[i];
                    int equalsIndex = pair.IndexOf("=");
                    string key = pair.Substring(0, equalsIndex);
                    string value = pair.Substring(equalsIndex + 1, pair.Length - equalsIndex - 1);
                    if (key != "__VIEWSTATE") //过滤viewstate
                    {
                        dicList.Add(key, value);
                    }
                }

                return dicList;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
    }
}
