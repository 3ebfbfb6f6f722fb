/*
 * Win, loss and draw counts, marked for both JSON and .NET serialization.
 */
using System;
using Newtonsoft.Json;

[JsonSerializable]
[Serializable]
public class MatchResult
{
	public int win;
	public int lose;
	public int draw;
	public MatchResult ()
	{
	}
}
