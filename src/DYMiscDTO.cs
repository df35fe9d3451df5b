/*
 * Holds an install time starting at -1, a language string starting empty, and a free-form
 * string-to-string map.
 */
using System.Collections.Generic;

public class DYMiscDTO : DYBaseDTO
{
    public double InstallTime;
    public string language;
    public Dictionary<string, string> MiscData =
    new Dictionary<string, string>();

    public DYMiscDTO()
    {
        InstallTime = -1;
        language = string.Empty;
        MiscData = new Dictionary<string, string>();
    }
}
