using System.Diagnostics;

namespace VALNEVIK.Brivodex.VersionIndependent.Utilities.Forms
{
    /// <summary>
    /// The licence registration of an outside component library. No such library is used by this
    /// library and no licence key is held here, so nothing is registered; the call is logged.
    /// </summary>
    public static class SyncFusionHelper
    {
        public static void LicenseSyncFusion()
        {
            Trace.TraceInformation("SyncFusionHelper: no component library licence is registered.");
        }
    }
}
