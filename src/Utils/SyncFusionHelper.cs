/*
 * Passes the licensing call straight to the same-named helper in the version-independent forms
 * utilities.
 */
using VALNEVIK.Brivodex.VersionIndependent.Utilities.Forms;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    public static class SyncFusionHelper
    {
        public static void LicenseSyncFusion()
        {
            VALNEVIK.Brivodex.VersionIndependent.Utilities.Forms
                .SyncFusionHelper.LicenseSyncFusion();
        }
    }
}
