/*
 * Stores named string values under root\Software\name. Booleans are written as their ToString text
 * ("True" or "False") and read back with Convert.ToBoolean. Reading opens the subkey without
 * creating it, while the first write creates it.
 */
using System;
using Microsoft.Win32;

namespace BriveVel
{
    /// <summary>
    /// User preferences, kept in the registry under root\Software\name.
    /// </summary>
    public class UserPref
    {
        private string name;
        private RegistryKey root;

        public UserPref(string name) : this(name, Registry.CurrentUser)
        {
        }

        public UserPref(string name, RegistryKey root)
        {
            this.name = name;
            this.root = root;
        }

        /// <returns>the stored string, or null when there is none</returns>
        public string getValue(string key)
        {
            // OpenSubKey returns null while the subkey has never been written, so a read before
            // any write gives null instead of throwing.
            using (RegistryKey k = root.OpenSubKey("Software\\" + name))
            {
                if (k == null)
                {
                    return null;
                }
                // The cast throws InvalidCastException if the value is not a string, such as a
                // DWORD stored by other means; setValue only ever writes strings.
                return (string)k.GetValue(key);
            }
        }

        public bool getValue(string key, bool defaultValue)
        {
            string value = getValue(key);
            if (value == null)
            {
                return defaultValue;
            }
            // Convert.ToBoolean accepts "True" or "False" in any case; any other text, such as
            // "yes" or "1", throws FormatException.
            return Convert.ToBoolean(value);
        }

        public void setValue(string key, string value)
        {
            using (RegistryKey k = root.CreateSubKey("Software\\" + name))
            {
                k.SetValue(key, value);
            }
        }

        public void setValue(string key, bool value)
        {
            setValue(key, value.ToString());
        }
    }
}
