/*
 * Exposes one static Resources instance, shared by every LocalizedStrings, through an instance
 * property.
 */
namespace BriveVel
{
    using BriveVel.Properties;
    class LocalizedStrings
    {
        public LocalizedStrings() { }

        private static Resources resource1 = new Resources();

        public Resources Resource1
        {
            get { return resource1; }
        }
    }
}
