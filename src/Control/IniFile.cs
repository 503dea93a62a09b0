/*
 * Wraps one INI file on disk around the Windows profile-string API. The constructor records the
 * path and creates an empty file if none exists. Reads and writes then go through
 * GetPrivateProfileString and WritePrivateProfileString by section and key. Plain reads fall back
 * to an empty string, the strict read throws when nothing is found, and the boolean read builds on
 * the strict one.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace PlusWorkflowModule.Control
{
    public class IniFile
    {
        public readonly string Path;

        public IniFile(string INIPath)
        {
            Path = INIPath;
            createFileIfMissing(Path);
        }

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, Path);
        }

        public string IniReadValue(string Section, string Key)
        {
            try
            {
                StringBuilder temp = new StringBuilder(255);
                // A missing key yields the empty default, and longer values come back cut to fit
                // the 255-character buffer.
                GetPrivateProfileString(Section, Key, "", temp, 255, Path);
                return temp.ToString();
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        public string IniSafeReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp, 255, Path);
            string tmp = temp.ToString();
            // An empty result covers both a missing key and a key set to an empty value, so both
            // throw.
            if (tmp == "") {
                string msg = string.Format("Błąd odczytu pliku konfiguracyjnego. Brak wartości dla klucza \"{1}\" w sekcji \"{0}\".", Section, Key);
                throw new System.Exception(msg);
            }
            return tmp;
        }
        
        public bool IniReadBoolValue(string Section, string Key)
        {
            // The match is exact and case-sensitive, so "True" or "1" give false, and a missing
            // key throws rather than returning false.
            return (IniSafeReadValue(Section, Key) == "true"); 
        }

        public void IniDeleteAll()
        {
            FileInfo ini_file = new FileInfo(this.Path);
            // Truncates to zero bytes and leaves the file in place; an already empty file is not
            // rewritten.
            if (ini_file.Length != 0)
                File.WriteAllText(this.Path, "");
        }

        private static void createFileIfMissing(string path)
        {
            if (!File.Exists(path))
            {
                StreamWriter inifile = File.CreateText(path);
                inifile.Close();
            }
        }
    }
}
