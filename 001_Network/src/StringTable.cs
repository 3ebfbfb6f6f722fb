/// <summary>
/// The game's hidden string table under the name some messages and the exchange list use.
/// Get is Network.EncodedStrings.Get (the same table by the same indexes; its texts stay hidden),
/// Format fills a text's placeholders ({0}, {1}...) as TextFormatter.Format does.
/// </summary>
public static class StringTable
{
    public static string Get(int index)
    {
        return Network.EncodedStrings.Get(index);
    }

    public static string Format(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }
}
