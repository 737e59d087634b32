using System.Xml;
using System.Text;
using System.IO;

namespace Zalvifen
{
    // use an XmlTextWriter wrapped onto a StringWriter to build the XML in a string
    public class StringXmlWriter : XmlTextWriter
    {
        // public state
        public StringBuilder Builder;      // backing store for the XML string
        public StringWriter Writer;       // the TextWriter to which the XmlTextWriter writes

        /// <summary>
        /// The 2048 is only a starting capacity; the builder grows as needed.
        /// </summary>
        public StringXmlWriter()
            : this(new StringBuilder(2048))
        {
        }

        private StringXmlWriter(StringBuilder stringBuilder)
            : this(stringBuilder, new StringWriter(stringBuilder))
        {
        }

        private StringXmlWriter(StringBuilder stringBuilder, StringWriter stringWriter)
            : base(stringWriter)
        {
            Builder = stringBuilder;
            Writer = stringWriter;
        }

        public void Reset()
        {
            // Clears only the text; the writer's element state is left as is.
            Builder.Length = 0;
        }
        // convert the data to a string
        public override string ToString()
        {
            // Reads the shared builder, so text not yet flushed may be missing.
            return Writer.ToString();
        }
    }
}
