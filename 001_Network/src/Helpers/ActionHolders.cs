/*
 * Static class in the Helpers namespace that declares no members.
 */
namespace Helpers
{
	public static class ActionHolders
	{
	}
}
