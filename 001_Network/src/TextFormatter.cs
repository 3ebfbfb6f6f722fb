/// <summary>
/// テキストデータの書式（{0}, {1}...）に引数を埋め込む
/// 書式と引数が合わない時は例外にせず、テキストをそのまま返す
/// </summary>
public class TextFormatter
{
    private static TextFormatter s_instance = new TextFormatter();

    public static TextFormatter Instance
    {
        get { return s_instance; }
    }

    public static string Format(string format, params object[] args)
    {
        if (format == null)
        {
            return string.Empty;
        }
        if (args == null || args.Length == 0)
        {
            // Without args, "{{" stays doubled; with args, string.Format turns it into "{".
            return format;
        }
        try
        {
            return string.Format(format, args);
        }
        catch (System.FormatException)
        {
            // Example: "{1}" with only one argument comes back as "{1}" unchanged.
            return format;
        }
    }
}
