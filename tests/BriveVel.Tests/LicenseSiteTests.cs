using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using BriveVel;
using Xunit;

namespace BriveVel.Tests
{
    /// <summary>
    /// Licence codes and the update check, against the vendor site stand-in on loopback, as
    /// ManageLicense and UIControl ask the site.
    /// </summary>
    public class LicenseSiteTests : IDisposable
    {
        private const string NAME = "BriveVelTests.LicenseSite";
        /// <summary>
        /// xUnit makes a new instance for each test, so this list holds only that test's listeners.
        /// </summary>
        private readonly List<HttpListener> sites = new List<HttpListener>();

        public void Dispose()
        {
            foreach (HttpListener site in sites)
            {
                site.Stop();
            }
        }

        private static int freePort()
        {
            // Port 0 lets the system choose a free port, which is read and then released for site
            // to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <returns>the url of a vendor site publishing version, or of a closed port when null</returns>
        private string site(string version, string action)
        {
            int port = freePort();
            if (version != null)
            {
                sites.Add(VendorSite.Program.Start(port, version));
            }
            return "http://127.0.0.1:" + port + "/brivevel.php?action=" + action;
        }

        [Fact]
        public void TextThatIsNoCodeIsBadCode()
        {
            License license = new License(NAME, site(null, "chklic"));
            // BADCODE comes back although no site listens, so text that does not decrypt is
            // rejected before any request is sent.
            Assert.Equal(License.BADCODE, license.tryLicense("not a code"));
        }

        [Fact]
        public void GeneratedCodeIsCheckedOnTheSiteWhichDeniesIt()
        {
            License license = new License(NAME, site("1.02", "chklic"));
            Assert.Equal(License.DENIED, license.tryLicense(license.genCode()));
        }

        [Fact]
        public void GeneratedCodeWithNoSiteAnsweringIsBadNetwork()
        {
            License license = new License(NAME, site(null, "chklic"));
            // This is the same valid code as the DENIED case, but with the port closed the request
            // fails and gives BADNETWORK instead.
            Assert.Equal(License.BADNETWORK, license.tryLicense(license.genCode()));
        }

        [Fact]
        public void LicenseWithoutUrlCannotTryACode()
        {
            License license = new License(NAME);
            // With no url, trying a code throws instead of returning one of the status values.
            Assert.ThrowsAny<Exception>(() => license.tryLicense(license.genCode()));
        }

        [Fact]
        public void UpdateCheckComparesTheSiteVersion()
        {
            License license = new License(NAME);
            // Site 1.03 against local 1.02 gives UPDATE_TO_UPDATE, equal versions give
            // UPDATE_UPDATED, and a closed port gives UPDATE_ERROR.
            Assert.Equal(License.UPDATE_TO_UPDATE, license.checkUpdate(site("1.03", "currentversion"), "1.02"));
            Assert.Equal(License.UPDATE_UPDATED, license.checkUpdate(site("1.02", "currentversion"), "1.02"));
            Assert.Equal(License.UPDATE_ERROR, license.checkUpdate(site(null, "currentversion"), "1.02"));
        }
    }
}
