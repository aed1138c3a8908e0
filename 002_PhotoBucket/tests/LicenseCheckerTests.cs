/*
 * Runs LicenseChecker.applicense against the StoreContext stub, whose licence SKU stays empty
 * unless SkuStoreIdForTests is set, and expects the id followed by "purchased" or "not".
 */
using applicense;
using Windows.Services.Store;
using Xunit;

namespace PhotoBucket.Tests
{
    public class LicenseCheckerTests
    {
        [Fact]
        public void ApplicenseAnswersPurchasedOnlyForASkuHoldingTheId()
        {
            Assert.Equal("9NBLGGH4R315 not", LicenseChecker.applicense("9NBLGGH4R315"));

            StoreContext.SkuStoreIdForTests = "9NBLGGH4R315/0010";
            try
            {
                Assert.Equal("9NBLGGH4R315 purchased", LicenseChecker.applicense("9NBLGGH4R315"));
            }
            finally
            {
                // Reset in finally, so a failed assertion doesn't leave the SKU set for other
                // tests.
                StoreContext.SkuStoreIdForTests = string.Empty;
            }
        }

        [Fact]
        public void ApplicenseReturnsAFailureAsText()
        {
            Assert.StartsWith("Exception:", LicenseChecker.applicense(null));
        }
    }
}
