/// <summary>
/// Holds one format pattern; string.Format puts a font name at {0}.
/// </summary>
public class DYCommonResourceConstVal
{
    public const string FONT_PATH = "Font/{0}";
}
