/*
 * Checks that values written by one UserPref are read by a new one with the same name. A missing
 * value gives null, or the given default for booleans. A LocalMachine root keeps its values apart
 * from CurrentUser. The constructor and Dispose delete the test key under both roots, so every
 * test starts empty.
 */
using System;
using BriveVel;
using Microsoft.Win32;
using Xunit;

namespace BriveVel.Tests
{
    /// <summary>
    /// Preferences as UIControl keeps them for the user, and the setup's installed flag for the
    /// machine.
    /// </summary>
    public class UserPrefTests : IDisposable
    {
        private const string NAME = "BriveVelTests.UserPref";

        public UserPrefTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree("Software\\" + NAME, false);
            // Passing false means cleanup does not throw when a root has no test key.
            Registry.LocalMachine.DeleteSubKeyTree("Software\\" + NAME, false);
        }

        [Fact]
        public void StringsAndBooleansAreKeptForTheUser()
        {
            UserPref pref = new UserPref(NAME);
            Assert.Null(pref.getValue("size"));
            Assert.True(pref.getValue("topmost", true));
            Assert.False(pref.getValue("repeat", false));

            pref.setValue("size", "40");
            pref.setValue("topmost", false);
            // true + "" gives "True", the same text setValue(bool) writes, so both ways of writing
            // read back as a boolean.
            pref.setValue("repeat", true + "");

            UserPref again = new UserPref(NAME);
            Assert.Equal("40", again.getValue("size"));
            // The stored "False" wins over the default true, so the default applies only when no
            // value is stored.
            Assert.False(again.getValue("topmost", true));
            Assert.True(again.getValue("repeat", false));
        }

        [Fact]
        public void InstalledFlagIsKeptForTheMachineOnly()
        {
            UserPref machine = new UserPref(NAME, Registry.LocalMachine);
            Assert.False(machine.getValue("installed", false));

            machine.setValue("installed", true);

            Assert.True(new UserPref(NAME, Registry.LocalMachine).getValue("installed", false));
            // The same name under CurrentUser has no installed value, so the two roots share
            // nothing.
            Assert.Null(new UserPref(NAME).getValue("installed"));
        }
    }
}
