/*
 * Turns a localization key into NGUI color-markup text. First it replaces #1# and #2# with colored
 * player and rival names, and #3# with one of two localized words chosen by player gender. Then it
 * splits on '#' and expands each segment that starts with "k" as its own colored lookup. The
 * overloads wrap the whole result in a caller-given color.
 */
using System.Text;

public static class LocalizationEx
{
    public const string DFormat = "[3f2a2a]{0}[-]";

    private const string PNameKey = "#1#";
    private const string RNameKey = "#2#";
    private const string SNameKey = "#3#";
    private const string PNameFormat = "[ec3cca]{0}[-]";
    private const string RNameFormat = "[ec3cca]{0}[-]";
    private const string NNameFormat = "[ec3cca]{0}[-]";
    private const char HashChar = '#';
    private const string KeyString = "k";
    private const string ColorFormat = "[{0}]{1}[-]";
    private const string ColorExFormat = "[{0}]{1}{2}[-]";

    public static string Get(string key)
    {
        string content = Localization.Get(key);
        // A missing or empty entry returns empty before any replacement is made.
        if (string.IsNullOrEmpty(content))
            return string.Empty;
        StringBuilder sb = new StringBuilder(content);
        sb.Replace(PNameKey, string.Format(PNameFormat, DataManager.I.currData.playerName)).Replace(RNameKey, string.Format(RNameFormat, DataManager.I.currData.rivalName))
          .Replace(SNameKey, (DataManager.I.currData.mType == PlayerType.Boy) ? Localization.Get("k5128") : Localization.Get("k5129"));
        content = sb.ToString();

        // Every '#' is removed. Example: "Hi #k12# now" gives "Hi ", "k12", " now", and k12
        // becomes colored localized text. Any segment starting with "k" is treated as a key.
        string[] items = content.Split(HashChar);
        sb = new StringBuilder();
        for (int i = 0, iMax = items.Length; i < iMax; i++)
        {
            content = items[i];
            if (string.IsNullOrEmpty(content))
                continue;
            if (content.StartsWith(KeyString))
            {
                // Reuses the player-name color for expanded keys.
                sb.AppendFormat(PNameFormat, Localization.Get(content));
            }
            else
            {
                sb.Append(content);
            }
        }

        return sb.ToString();
    }

    public static string Get(UnityEngine.Color c, string key) { return string.Format(ColorFormat, NGUIText.EncodeColor24(c), Get(key)); }

    public static string Get(UnityEngine.Color c, string key, string extend) { return string.Format(ColorExFormat, NGUIText.EncodeColor24(c), Get(key), extend); }
}
