/*
 * Checks the current app's Store license and reports, as text, whether its SKU Store ID contains
 * the given ID; applicense blocks on PurchaseAsync, which writes its answer into the shared static
 * IsPremium that applicense then returns.
 */
using System;
using System.Threading.Tasks;
using Windows.Services.Store;


namespace applicense
{
    public class LicenseChecker
    {
        public static string applicense(string storeID)
        {
            try
            {
                Task[] tasks = new Task[1];
                tasks[0] = PurchaseAsync(storeID);
                // Blocks the calling thread; a failure inside PurchaseAsync arrives wrapped in an
                // AggregateException and is returned as text below.
                Task.WaitAll(tasks);
                return IsPremium;
            }
            catch (Exception ex)
            {
                return "Exception:" + ex.ToString() + "exMessage:" + ex.Message;
            }
        }
        static StoreContext storeContext = StoreContext.GetDefault();
        static string IsPremium = "";

        private static async Task<string> PurchaseAsync(string storeID)
        {
            StoreAppLicense appLicense = await storeContext.GetAppLicenseAsync();
            // This is a substring match, so any ID found inside the SKU Store ID counts as
            // purchased.
            if (appLicense.SkuStoreId.Contains(storeID))
            {
                IsPremium = storeID + " purchased";
            }
            else
            {
                IsPremium = storeID + " not";
            }
            return IsPremium;
        }
    }
}
