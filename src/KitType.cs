/*
 * Pairs a kit type's numeric identifier with its name. Both are plain fields with no checks, and
 * the parameterless constructor leaves the id at 0 and the name null until the properties are set.
 */
using System;


namespace Selmerix.DiveAssistant
{
    /// <summary>
    /// The types of kit
    /// </summary>
    public class KitType
    {
        private Int32 m_id;
        private string m_KitType;

        /// <summary>
        /// Constructor
        /// </summary>
        public KitType()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The unique identifier of the kit type</param>
        /// <param name="type">The kit type</param>
        public KitType(Int32 id, string type)
        {
            m_id = id;
            m_KitType = type;
        }

        /// <summary>
        /// The unique identifier of the kit type
        /// </summary>
        public Int32 ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// The kit type
        /// </summary>
        public string Type
        {
            get { return m_KitType; }
            set { m_KitType = value; }
        }
    }
}
