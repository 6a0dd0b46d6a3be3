/*
 * Plain-field keyboard snapshot: serialized key definitions with names, retro and nbKeyByRows.
 */
namespace BriveVel
{
    public class KeyboardSerialized
    {
        public KeyDefinitionSerialized[] rows2;
        public string names;
        public int retro;
        public int nbKeyByRows;

    }
}
