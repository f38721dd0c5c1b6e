/*
 * Writes and reads an object tree as XML by reflection over public fields, without XmlSerializer.
 * Serialize emits a root element and recurses through WriteFields. Deserialize creates an instance
 * of the type given to the constructor, loads the document and fills fields by element name in
 * ReadFields. A field whose type carries one XmlRoot attribute becomes a nested element on write
 * and is filled in place on read; every other field becomes a single text element. Both entry
 * points close the writer or reader when they finish and log exceptions instead of throwing.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace JalreTix
{
public class XMLSerializerCUS{

    private Type type;

    public XMLSerializerCUS(Type type){
    this.type = type;
    }

    /// <summary>
    /// The root element is always named UsageStatistics, whatever the type. The writer is closed at
    /// the end, so the caller cannot write further to it.
    /// </summary>
    public void Serialize(XmlTextWriter writer, object obj)
    {
        try
        {
            writer.WriteStartDocument();

            writer.WriteStartElement("UsageStatistics", @"http://www.w3.org/2001/XMLSchema-instance");

            WriteFields(writer, obj);

            writer.WriteEndElement();
            writer.WriteEndDocument();

            writer.Close();
        }
        catch (Exception e)
        {
            Helpers.LogError(e);
        }
    }

    /// <summary>
    /// Returns the new instance even when reading fails part way, with only the fields read so far
    /// filled in. It returns null only when creating the instance fails.
    /// </summary>
    public object Deserialize(XmlTextReader reader)
    {
        object retval = null;

        try {
            retval = Activator.CreateInstance(type);

            ReadFields(reader, retval);

            reader.Close();
        }
        catch (Exception ex)
        {
            Helpers.LogError(ex);
        }

        return retval;
    }

    /// <summary>
    /// Writes one element per public field. DateTime values use the u pattern, double and float use
    /// two decimals in the current culture (12.5 becomes 12.50), and every other value uses
    /// Convert.ToString. An exception is logged and skips the remaining fields at this level.
    /// </summary>
    private void WriteFields(XmlTextWriter writer, object obj)
    {
        try {
            foreach(FieldInfo fi in obj.GetType().GetFields())
            {
                if (fi.FieldType.GetCustomAttributes(typeof(XmlRootAttribute), false).Length == 1)
                {
                    writer.WriteStartElement(fi.Name);

                    WriteFields(writer, fi.GetValue(obj));
                }
                else{
                    XmlElementAttribute elementAttribute = null;

                    if (fi.GetCustomAttributes(typeof(XmlElementAttribute), false).Length == 1)
                    {
                        elementAttribute = (XmlElementAttribute)(fi.GetCustomAttributes(typeof(XmlElementAttribute), false)[0]);

                        writer.WriteStartElement(elementAttribute.ElementName);
                    }
                    else{
                        writer.WriteStartElement(fi.Name);
                    }

                    // Each GetValue call reads the field again; a null field is written empty.
                    if (fi.GetValue(obj) is DateTime)
                    {
                        // The u pattern does not convert to UTC; it only appends Z, and the reader
                        // parses that back as UTC.
                        writer.WriteString(((DateTime)fi.GetValue(obj)).ToString("u"));
                    }
                    else if (fi.GetValue(obj) is Double || fi.GetValue(obj) is float)
                    {
                        writer.WriteString(string.Format("{0:F2}", fi.GetValue(obj)));
                    }
                    else
                    {
                        writer.WriteString(Convert.ToString(fi.GetValue(obj)));
                    }
                }

                // Closes the element opened by either branch above, so each field yields one
                // balanced element.
                writer.WriteEndElement();
            }
            
        }
        catch (Exception e)
        {
            Helpers.LogError(e);
        }
    }

    /// <summary>
    /// Nested branches are read into the instance the field already holds, so that instance must
    /// not be null. Guid and DateTime get dedicated parsing, and other types go through
    /// Convert.ChangeType in the current culture. Fields with no matching element keep their
    /// current value.
    /// </summary>
    void ReadFields(XElement element, object obj)
    {
        foreach (FieldInfo fi in obj.GetType().GetFields())
        {
            // Matching uses the field name, or the XmlElement name where the field has one, at any
            // descendant depth, so the first element with that local name anywhere below wins.
            XmlElementAttribute elementAttribute = (XmlElementAttribute)fi.GetCustomAttributes(typeof(XmlElementAttribute), false).FirstOrDefault();
            XElement el =  element.Descendants().Where(x => x.Name.LocalName == (elementAttribute != null ? elementAttribute.ElementName : fi.Name)).FirstOrDefault();

            if (el != null)
            {
                if (fi.FieldType.GetCustomAttributes(typeof(XmlRootAttribute), false).Length == 1)
                {
                    ReadFields(el, fi.GetValue(obj));
                }
                else if (fi.FieldType.Equals(typeof(Guid)))
                {
                    fi.SetValue(obj, new Guid(el.Value));
                }
                else if (fi.FieldType.Equals(typeof(DateTime)))
                {
                    // AdjustToUniversal keeps the parsed value in UTC rather than shifting it to
                    // local time.
                    fi.SetValue(obj, DateTime.Parse(el.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal));
                }
                else
                {
                    fi.SetValue(obj, Convert.ChangeType(el.Value, fi.FieldType));
                }
            }
        }
    }

    private void ReadFields(XmlTextReader reader, object obj)
    {
        try
        {
            // With no resolver set, loading does not fetch external resources such as a DTD.
            reader.XmlResolver = null;

            XDocument doc = XDocument.Load(reader, LoadOptions.None);

            ReadFields(doc.Root, obj);
        }
        catch (Exception e)
        {
            Helpers.LogError(e);
        }
    }

}
}
