/*
 * Exception that only carries a message, used by FlurryManager to wrap logged exception text.
 */
using System;

public class FlurryPluginException : Exception
{
	public FlurryPluginException(string str) : base(str){}
}
