/*
 * BundleIdentifier returns null in every case.
 */
namespace Miladex.Bfb
{
    public static class NSBundle
    {
        public static string BundleIdentifier
        {
            get { return null; }
        }
    }
}
