using System;
using System.Collections.Generic;

namespace IniParser
{
    /// <summary>
    /// The sections of an ini file, in the order they were read or added
    /// </summary>
    public class IniData
    {
        List<SectionData> _sections = new List<SectionData>();

        /// <summary>
        /// Gets the sections
        /// </summary>
        public List<SectionData> Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// Gets the section with that name, or null
        /// </summary>
        public SectionData GetSectionData(string sectionName)
        {
            return _sections.Find(s => s.SectionName == sectionName);
        }

        /// <summary>
        /// Gets the keys of a section, so that data["section"]["key"] reads and sets a value
        /// </summary>
        public KeyDataCollection this[string sectionName]
        {
            get
            {
                SectionData section = GetSectionData(sectionName);
                return section == null ? null : section.Keys;
            }
        }
    }

    /// <summary>
    /// A key, its value and the comments written above it
    /// </summary>
    public class KeyData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyData"/> class.
        /// </summary>
        public KeyData(string keyName, string value)
        {
            KeyName = keyName;
            Value = value;
            Comments = new List<String>();
        }

        /// <summary>
        /// Gets the name of the key
        /// </summary>
        public string KeyName { get; private set; }

        /// <summary>
        /// Gets and sets the value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets the comments of the key
        /// </summary>
        public List<String> Comments { get; private set; }
    }

    /// <summary>
    /// The keys of a section, in the order they were read or added
    /// </summary>
    public class KeyDataCollection : IEnumerable<KeyData>
    {
        List<KeyData> _keys = new List<KeyData>();

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="KeyDataCollection"/> class.
        /// </summary>
        public KeyDataCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyDataCollection"/> class with copies of
        /// the keys of another.
        /// </summary>
        public KeyDataCollection(KeyDataCollection ori)
        {
            foreach (KeyData key in ori)
            {
                KeyData copy = new KeyData(key.KeyName, key.Value);
                copy.Comments.AddRange(key.Comments);
                _keys.Add(copy);
            }
        }

        /// <summary>
        /// Gets a key's value, or null; setting a missing key adds it
        /// </summary>
        public string this[string keyName]
        {
            get
            {
                KeyData key = GetKeyData(keyName);
                return key == null ? null : key.Value;
            }
            set
            {
                KeyData key = GetKeyData(keyName);
                if (key == null)
                    AddKey(keyName, value);
                else
                    key.Value = value;
            }
        }

        /// <summary>
        /// Adds a key; returns false, and changes nothing, when it is there already
        /// </summary>
        public bool AddKey(string keyName, string value)
        {
            if (ContainsKey(keyName))
                return false;
            _keys.Add(new KeyData(keyName, value));
            return true;
        }

        /// <summary>
        /// Gets the key with that name, or null
        /// </summary>
        public KeyData GetKeyData(string keyName)
        {
            return _keys.Find(k => k.KeyName == keyName);
        }

        /// <summary>
        /// Whether a key with that name is there
        /// </summary>
        public bool ContainsKey(string keyName)
        {
            return GetKeyData(keyName) != null;
        }

        /// <summary>
        /// Enumerates the keys with their comments
        /// </summary>
        public IEnumerator<KeyData> GetEnumerator()
        {
            return _keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
