using System.Collections.Generic;

namespace MainApp
{
    /// <summary>
    /// The resource version file: one "name=value" a line. GetVerDic gives the resource version,
    /// the "ver" entry, or the first value when there is no such entry.
    /// </summary>
    public class MainVersion
    {
        private readonly Dictionary<string, string> m_Vers = new Dictionary<string, string>();
        private string m_FirstVal = string.Empty;

        public void LoadVersion(string versionStr)
        {
            m_Vers.Clear();
            m_FirstVal = string.Empty;
            if (string.IsNullOrEmpty(versionStr))
            {
                return;
            }
            string[] lines = versionStr.Split('\n');
            foreach (string line in lines)
            {
                string item = line.Trim();
                if (item.Length == 0)
                {
                    continue;
                }
                int index = item.IndexOf('=');
                string key = index < 0 ? "ver" : item.Substring(0, index).Trim();
                string val = index < 0 ? item : item.Substring(index + 1).Trim();
                if (m_FirstVal.Length == 0)
                {
                    m_FirstVal = val;
                }
                m_Vers[key] = val;
            }
        }

        public string GetVerDic()
        {
            string ver;
            if (m_Vers.TryGetValue("ver", out ver))
            {
                return ver;
            }
            return m_FirstVal;
        }
    }
}
