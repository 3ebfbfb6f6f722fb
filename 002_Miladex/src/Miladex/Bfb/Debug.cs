/*
 * Routes logging to Unity's logger, but only in debug builds.
 */
using System.Diagnostics;
using DebugBase = UnityEngine.Debug;

namespace Miladex.Bfb
{
    public static class Debug
    {
        public static void Log(object o)
        {
			if(DebugBase.isDebugBuild){
	            DebugBase.Log(o.ToString());
			}
        }

        /// <summary>
        /// Calls are removed at compile time unless BFB_DEBUG_LOG is defined, and the body is
        /// empty.
        /// </summary>
        [Conditional("BFB_DEBUG_LOG")]
        public static void NSLog(object o)
        {
        }
    }
}
