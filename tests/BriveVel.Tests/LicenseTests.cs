/*
 * Each test starts with no key under HKCU\Software\name, and the demo length and reinstall wait
 * come from UIControl's constants. prepare(status, days) writes a state whose age follows the
 * signed day count. status and getnbDaysAllowed then read that state back, as the program does at
 * start.
 */
using System;
using BriveVel;
using Microsoft.Win32;
using Xunit;

namespace BriveVel.Tests
{
    /// <summary>
    /// The licence status kept under HKCU\Software\name, as UIControl and ManageLicense read it.
    /// </summary>
    public class LicenseTests : IDisposable
    {
        private const string NAME = "BriveVelTests.License";
        private readonly License license = new License(NAME);

        public LicenseTests()
        {
            license.setNbDaysDemo(UIControl.NBDAYSALLOWED);
            license.setNbDaysBeforeReinstall(UIControl.NBDAYSBEFOREREINST);
            // Removes any key left over from an earlier run, so each test starts at TOINSTALL;
            // xUnit also calls Dispose after each test.
            Dispose();
        }

        public void Dispose()
        {
            // Passing false means no exception is thrown when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + NAME, false);
        }

        [Fact]
        public void NoRegistryKeyIsToInstall()
        {
            Assert.Equal(License.TOINSTALL, license.status());
        }

        [Fact]
        public void FirstInstallStartsTheFullDemo()
        {
            Assert.True(license.prepare(true));
            Assert.Equal(License.DEMO, license.status());
            Assert.Equal(UIControl.NBDAYSALLOWED, license.getnbDaysAllowed());
        }

        [Fact]
        public void DemoOlderThanItsDaysHasExpired()
        {
            // The state is made one day older than the demo allows.
            license.prepare(License.DEMO, -(UIControl.NBDAYSALLOWED + 1));
            Assert.Equal(License.EXPIRED, license.status());
        }

        [Fact]
        public void InstallDateInTheFutureIsBroken()
        {
            // A positive day count puts the state in the future, which status reports as BROKEN
            // rather than as a demo.
            license.prepare(License.DEMO, 1);
            Assert.Equal(License.BROKEN, license.status());
        }

        [Fact]
        public void ReinstallStartsANewDemoOnlyAfterTheWaitingDays()
        {
            // One day short of the waiting period, prepare(false) refuses a new demo and fewer
            // days remain than the full allowance. One day past it, prepare(false) grants a full
            // new demo.
            license.prepare(License.DEMO, -(UIControl.NBDAYSBEFOREREINST - 1));
            Assert.False(license.prepare(false));
            Assert.True(license.getnbDaysAllowed() < UIControl.NBDAYSALLOWED);

            license.prepare(License.DEMO, -(UIControl.NBDAYSBEFOREREINST + 1));
            Assert.True(license.prepare(false));
            Assert.Equal(UIControl.NBDAYSALLOWED, license.getnbDaysAllowed());
        }
    }
}
