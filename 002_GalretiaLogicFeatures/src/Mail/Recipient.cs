/*
 * Mail recipient with a name and address, XML-serializable with the name as an attribute, and
 * sortable by name and then address.
 */
using System;
using System.Xml.Serialization;

namespace Galretia.Logic.Features.Mail
{
    [Serializable]
    public class Recipient : IComparable
    {
        public Recipient()
        {
            Name = String.Empty;
            Address = String.Empty;
        }

        [XmlAttribute]
        public string Name { get; set; }
        public string Address { get; set; }

        [XmlIgnore]
        public string DisplayAs
        {
            get
            {
                // Gives Name <Address> when a name is set, otherwise the address alone; excluded
                // from XML because it is derived.
                return !string.IsNullOrEmpty(Name) ? string.Format("{0} <{1}>", Name, Address) : Address;
            }
        }

        /// <summary>
        /// Ordinal order by Name, with Address as the tie-break; an argument that is not a
        /// Recipient throws InvalidCastException.
        /// </summary>
        public int CompareTo(Object obj)
        {
          var result = string.CompareOrdinal(Name, ((Recipient)obj).Name);
            if (0 == result)
            {
                result = string.CompareOrdinal(Address, ((Recipient)obj).Address);
            }
            return result;
        }
    }
}
