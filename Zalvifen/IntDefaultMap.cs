using System;
using System.Collections;
namespace Zalvifen
{
    /// <summary>
    /// Represents a tuple (pair) < key, value >. 
    /// The table is dynamical. If you'd try to get a value 
    /// from nonexistent key, You will get a specified default value. 
    /// </summary>
    public class IntDefaultMap
    {
        #region Constructors
        /// <summary>
        /// Default constructor. The default value is initialized 
        /// with -1
        /// </summary>
        public IntDefaultMap() : this( -1 )
        {
        }

        /// <summary>
        /// Real constructor
        /// </summary>
        /// <param name="defaultValue">
        /// Default return value
        /// </param>
        public IntDefaultMap( Int32 defaultValue )
        {
            Entries = new Hashtable();
            DefaultValue = defaultValue;
        }
        #endregion

        /// <summary>
        /// Member access operator
        /// </summary>
        /// <param name="key">The name of the key</param>
        public Int32 this[ Object key ]
        {
            get
            {
                // Keys that are missing return DefaultValue without adding an entry.
                return ( Entries.Contains( key ) ) ? ( Int32 )Entries[ key ] : DefaultValue;
            }
            set
            {
                // Setting a key adds it or overwrites its value; a null key throws in Hashtable.
                Entries[ key ] = value;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the constructor's assignments
        /// take effect.
        /// </summary>
        public Hashtable Entries = new Hashtable();
        public Int32 DefaultValue = -1;
    }
}
