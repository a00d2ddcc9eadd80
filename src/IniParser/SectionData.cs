using System;
using System.Collections.Generic;

namespace IniParser
{
    /// <summary>
    /// Contains the data of a ini section, 
    /// its name, comments, keys and values
    /// </summary>
    public class SectionData : ICloneable
    {
        List<String> _comments;

        KeyDataCollection _keyDataCollection;

        string _sectionName;

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionData"/> class.
        /// </summary>
        /// <param name="sectionName"></param>
        public SectionData(string sectionName)
        {
            _comments = new List<string>();
            _keyDataCollection = new KeyDataCollection();

            // An empty name is ignored by the setter, which leaves _sectionName null.
            SectionName = sectionName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionData"/> class.
        /// </summary>
        /// <param name="ori">the instance to copy</param>
        public SectionData(SectionData ori)
        {
            // Comments get their own list, so edits to the copy do not change the original.
            _comments = new List<String>(ori._comments);

            _keyDataCollection = new KeyDataCollection(ori._keyDataCollection);

            // Assigned directly, bypassing the setter's empty-name check.
            _sectionName = ori._sectionName;
        }

        /// <summary>
        /// Gets and sets the name of the section
        /// </summary>
        public string SectionName
        {
            get
            {
                return _sectionName;
            }
            set
            {
                // Empty names are ignored without error. Null is stored.
                if (value != String.Empty)
                    _sectionName = value;
            }
        }

        /// <summary>
        /// Gets and sets the comments of the setion
        /// </summary>
        public List<String> Comments
        {
            get
            {
                // Returns the live list. Changes to it change this section.
                return _comments;
            }
            set
            {
                // Stores a copy of value. Null throws ArgumentNullException.
                _comments = new List<String>(value);
            }
        }

        /// <summary>
        /// Gets and sets the keys,values,comments of the setion
        /// </summary>
        public KeyDataCollection Keys
        {
            get
            {
                return _keyDataCollection;
            }
            set
            {
                // Stores the reference as given, unlike Comments, which copies.
                _keyDataCollection = value;
            }
        }

        /// <summary>
        /// Clones the object, and returns the new instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new SectionData(this);
        }
    }
}
