/*
 * Loads the name=value lines of a config file into keyVal once, at construction, ignoring
 * sections, and also reads or writes single keys in the file through the Win32 profile-string
 * functions. Those two methods go to the file on each call, so keyVal does not see later writes.
 * StreamReader throws if the file cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

//Process configuration files
namespace ltbasesdk
{
    public class Configcfg
    {
        public Dictionary<string, string> keyVal = new Dictionary<string, string>();
        public string path;
        [DllImport("kernel32")]
        public static extern long WritePrivateProfileString(string section, string key,
    string value, string path);

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string deval, StringBuilder stringBuilder, int size, string path);
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true, ThrowOnUnmappableChar = true)]
        public static extern int MessageBox(IntPtr handle, String message, String title, int type);

        public Configcfg(string path)
        {
            this.path = path;
            using StreamReader r = new StreamReader(path, Encoding.Default);
            string line;
            while ((line = r.ReadLine()) != null)
            {
                // Lines without '=' are skipped, such as section headers and blank lines, but a
                // comment line holding '=' is still stored, so ';a=b' gives the key ';a'.
                if (line.Contains("="))
                {
                    // The value is all after the first '=': "a=b=c" stores key "a" with value "b=c".
                    string[] arr = line.Split(new[] { '=' }, 2);
                    string key = arr[0].Trim();
                    string val = arr[1].Trim();
                    // A key repeated later in the file, as in another section, takes the later value.
                    keyVal[key] = val;
                }
            }
            r.Close();
        }
        public void WriteIniContent(string section, string key, string value)
        {
            Configcfg.WritePrivateProfileString(section, key, value, path);
        }
        public string ReadIniContent(string section, string key)
        {
            StringBuilder stringBuilder = new StringBuilder(255);
            // The 255-char buffer includes the terminating null, so at most 254 characters come
            // back; a missing key or file returns the empty default.
            Configcfg.GetPrivateProfileString(section, key, "", stringBuilder, 255, path);
            return stringBuilder.ToString();
        }
        public bool IsIniPath()
        {
            return File.Exists(path);
        }
    }
}
