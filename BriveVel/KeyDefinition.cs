/*
 * Holds one key's type, its displayed labels and the strings it sends. It can convert them to a
 * plain-field KeyDefinitionSerialized or to a tagged text dump. Keys built from values get type 0,
 * and keys built from a type carry no values.
 */
namespace BriveVel
{
    /// <summary>
    /// Definition of a key: its type, displayed values and sent values
    /// </summary>
    public class KeyDefinition
    {
        private int keytype;
        private string[] values;
        private string[] sentValues;

        public string toString()
        {
            // For example, new KeyDefinition(new[]{"a","A"}) yields <keytype>0</keytype>, then
            // <nbv>2</nbv> and two <v> lines. It then repeats those two <v> lines after
            // <nbs>2</nbs>, because the sent values are the displayed ones.
            string result = "";
            result += "<keytype>" + keytype + "</keytype>\n";
            if (values != null)
            {
                result += "<nbv>" + values.Length + "</nbv>\n";
                foreach (string v in values)
                {
                    result += "<v>" + v + "</v>\n";
                }
            }
            else
            {
                result += "<nbv></nbv>\n";
            }
            // Unlike values, a null sentValues adds no <nbs> line at all.
            if (sentValues != null)
            {
                result += "<nbs>" + sentValues.Length + "</nbs>\n";
                foreach (string v in sentValues)
                {
                    result += "<v>" + v + "</v>\n";
                }
            }
            return result;
        }

        public KeyDefinitionSerialized toSerialized()
        {
            KeyDefinitionSerialized kds = new KeyDefinitionSerialized();
            // The arrays are assigned by reference, so the serialized object shares them with this
            // definition.
            kds.values = values;
            kds.sentValues = sentValues;
            kds.keytype = keytype;
            return kds;
        }

        public KeyDefinition(string[] values)
        {
            this.values = values;
            // Sent values are the very same array as the displayed ones.
            this.sentValues = values;
            this.keytype = 0;
        }

        public KeyDefinition(string[] values, string[] sentValues)
        {
            this.values = values;
            this.sentValues = sentValues;
            this.keytype = 0;
        }

        public KeyDefinition(int keytype)
        {
            this.values = null;
            this.sentValues = null;
            this.keytype = keytype;
        }

        public string[] getValues()
        {
            return values;
        }

        public string[] getSentValues()
        {
            return sentValues;
        }

        public int getType()
        {
            return keytype;
        }
    }
}
