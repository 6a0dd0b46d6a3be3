/*
 * Public-field mirror of KeyDefinition, filled by KeyDefinition.toSerialized.
 */
namespace BriveVel
{
    public class KeyDefinitionSerialized
    {
        public string[] values;
        public string[] sentValues;
        public int keytype;

    }
}
