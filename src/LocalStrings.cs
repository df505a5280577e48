using System.Collections.Generic;
using System.Text;

/// <summary>
/// Strings of one language, read from UTF-8 text of KEY=value lines. A "\n" in a value is a line
/// break; "{0}" stays for string.Format.
/// </summary>
public class LocalStrings
{
    private Dictionary<string, string> m_strings = new Dictionary<string, string>();

    public void Init(byte[] bytes)
    {
        m_strings.Clear();
        foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
        {
            int sep = line.IndexOf('=');
            if (sep > 0)
            {
                m_strings[line.Substring(0, sep).Trim()] = line.Substring(sep + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }

    /// <summary>
    /// Answers the key itself when the text lacks it.
    /// </summary>
    public string LoadStr(string key)
    {
        string value;
        return m_strings.TryGetValue(key, out value) ? value : key;
    }
}
