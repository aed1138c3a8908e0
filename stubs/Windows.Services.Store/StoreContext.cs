// Stand-in for Windows.Services.Store, the Microsoft Store's licence service (billing), which is
// not to be had outside the Store. It always answers unpaid: the app's licence has an empty
// SkuStoreId. Only a test's own call may give it a SKU (SkuStoreIdForTests is internal and
// visible to the test assembly alone).
using System.Threading.Tasks;

namespace Windows.Services.Store
{
    public class StoreContext
    {
        private static readonly StoreContext Default = new StoreContext();

        internal static string SkuStoreIdForTests = string.Empty;

        public static StoreContext GetDefault()
        {
            return Default;
        }

        public Task<StoreAppLicense> GetAppLicenseAsync()
        {
            return Task.FromResult(new StoreAppLicense(SkuStoreIdForTests));
        }
    }

    public class StoreAppLicense
    {
        internal StoreAppLicense(string skuStoreId)
        {
            SkuStoreId = skuStoreId;
        }

        public string SkuStoreId { get; }
    }
}
