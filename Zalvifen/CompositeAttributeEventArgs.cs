using System;

namespace Zalvifen
{
    // EventArgs for the Zalvifen mechanism
    public class CompositeAttributeEventArgs : EventArgs
    {
        // internal state
        public IRowCollection CompositeAttribute;

        public CompositeAttributeEventArgs(IRowCollection compositeAttribute)
        {	// construct an instance
            // Stored without a null check.
            CompositeAttribute = compositeAttribute;
        }

        public IRowCollection Attribute
        {	// public properties
            get { return CompositeAttribute; }
        }
    }
}
