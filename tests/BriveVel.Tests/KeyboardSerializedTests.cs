/*
 * Builds a KeyboardSerialized the way UIControl does, from three KeyDefinitions: a two-case
 * letter, a key whose sent text differs from its label, and an Enter key. It then round-trips the
 * keyboard through XmlSerializer and checks each field that comes back.
 */
using System.IO;
using System.Xml.Serialization;
using BriveVel;
using Xunit;

namespace BriveVel.Tests
{
    /// <summary>
    /// Keyboards as UIControl builds them from KeyDefinitions, saves them and reads them back.
    /// </summary>
    public class KeyboardSerializedTests
    {
        /// <summary>
        /// Must stay equal to Key.KEYTYPE_ENTER, or the third definition no longer stands for an
        /// Enter key.
        /// </summary>
        private const int KEYTYPE_ENTER = 1; // Key.KEYTYPE_ENTER: Key is a WPF class, which Mono can't load

        [Fact]
        public void KeyboardIsSavedAndReadBack()
        {
            KeyDefinition[] definitions = {
                new KeyDefinition(new string[] { "a", "A" }),
                new KeyDefinition(new string[] { "+", "" }, new string[] { "{+}", "" }),
                new KeyDefinition(KEYTYPE_ENTER)
            };
            KeyboardSerialized keyboard = new KeyboardSerialized();
            keyboard.nbKeyByRows = 14;
            keyboard.retro = 60;
            keyboard.rows2 = new KeyDefinitionSerialized[definitions.Length];
            for (int i = 0; i < definitions.Length; i++)
            {
                keyboard.rows2[i] = definitions[i].toSerialized();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(KeyboardSerialized));
            // A StringWriter keeps the round trip in memory, so nothing is left on disk.
            StringWriter file = new StringWriter();
            serializer.Serialize(file, keyboard);
            KeyboardSerialized read = (KeyboardSerialized)serializer.Deserialize(new StringReader(file.ToString()));

            Assert.Equal(14, read.nbKeyByRows);
            Assert.Equal(60, read.retro);
            Assert.Equal(3, read.rows2.Length);
            Assert.Equal(new string[] { "a", "A" }, read.rows2[0].values);
            // The letter was given shown values only, yet its sentValues come back equal to them,
            // so toSerialized sends the shown values when no sent ones are given.
            Assert.Equal(new string[] { "a", "A" }, read.rows2[0].sentValues);
            Assert.Equal(new string[] { "{+}", "" }, read.rows2[1].sentValues);
            Assert.Equal(KEYTYPE_ENTER, read.rows2[2].keytype);
            // The Enter key has no values, and a null array stays null after the XML round trip
            // rather than becoming empty.
            Assert.Null(read.rows2[2].values);
        }
    }
}
