/*
 * Converts objects to and from XML text in two separate ways. The static pair wraps XmlSerializer
 * over a UTF-8 MemoryStream and returns null after passing any exception to Helper.LogError. The
 * instance pair walks an object's public fields by reflection under a KeyboardLayout root element,
 * recursing into fields whose type carries XmlRoot. Reading creates an instance of the
 * constructor's type and expects elements in the order writing produced. Errors are logged and
 * swallowed, so callers get null or a partly filled object rather than an exception.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Reflection;

namespace IxroRo
{   
    internal class GalretiaHelperXML
    {
        private Type type;
        
        public GalretiaHelperXML(Type type)
        { 
            this.type = type;
        }
        
        /// <summary>
        /// Writes indented XML, then decodes the stream's bytes as UTF-8 before closing the writer.
        /// </summary>
        public static string SerializeObject(object xmlObject, Type type)
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();

                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;

                XmlSerializer xmls = new XmlSerializer(type);
                xmls.Serialize(xmlTextWriter, xmlObject);
                string xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                xmlTextWriter.Close();

                return xmlizedString;
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
                return null;
            }
        }

        public static object DeserializeObject(string xmlizedString, Type type)
        {
            try
            {
                var memoryStream = new MemoryStream(StringToUTF8ByteArray(xmlizedString));
                var xmlTextReader = new XmlTextReader(memoryStream);
                // A null resolver stops the reader from fetching external DTDs or entities
                // referenced by the input.
                xmlTextReader.XmlResolver = null;
                var xmls = new XmlSerializer(type);

                var xmlObject = xmls.Deserialize(xmlTextReader);
                xmlTextReader.Close();
                return xmlObject;
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
                return null;
            }
        }


        static string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        

        /// <summary>
        /// Closes writer after a successful write, so the caller cannot keep using it.
        /// </summary>
        public void Serialize(XmlTextWriter writer, object obj)
        {
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("KeyboardLayout", "http://www.w3.org/2001/XMLSchema-instance");
                WriteFields(writer, obj);
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }

        /// <summary>
        /// type needs a public parameterless constructor. ReadFields logs its own errors, so
        /// malformed input usually still returns the new instance with whatever fields were read.
        /// reader is closed only when no exception reaches this method.
        /// </summary>
        public object Deserialize(XmlTextReader reader)
        {
            object ret = null;
            try
            {
                ret = Activator.CreateInstance(type);
                ReadFields(reader, ret);
                reader.Close();
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }

            return ret;
        }

        /// <summary>
        /// Writes one element per public field, in GetFields order. A field whose type has XmlRoot
        /// becomes a wrapper element holding the nested object's fields. Other fields use the
        /// XmlElement name when present, else the field name. DateTime is written in the "u"
        /// format, and float or double with two decimals, so 1.234 becomes 1.23. Numbers and other
        /// values follow the current culture.
        /// </summary>
        private void WriteFields(XmlTextWriter writer, object obj)
        {
            try
            {
                foreach (FieldInfo fi in obj.GetType().GetFields())
                {
                    if (fi.FieldType.GetCustomAttributes(typeof(XmlRootAttribute), false).Length == 1)
                    {
                        writer.WriteStartElement(fi.Name);
                        WriteFields(writer, fi.GetValue(obj));
                    }
                    else
                    {
                        if (fi.GetCustomAttributes(typeof(XmlElementAttribute), false).Length == 1)
                        {
                            XmlElementAttribute elementAttribute = (XmlElementAttribute)fi.GetCustomAttributes(typeof(XmlElementAttribute), false)[0];
                            writer.WriteStartElement(elementAttribute.ElementName);
                        }
                        else
                        {
                            writer.WriteStartElement(fi.Name);
                        }

                        if (fi.GetValue(obj) is DateTime)
                            writer.WriteString(((DateTime)fi.GetValue(obj)).ToString("u"));
                        else
                            if ((fi.GetValue(obj) is double) || (fi.GetValue(obj) is float))
                            writer.WriteString(string.Format("{0:F2}", fi.GetValue(obj)));
                        else
                            writer.WriteString(Convert.ToString(fi.GetValue(obj)));
                    }
                    // Closes the element opened in either branch, including the wrapper around a
                    // nested object.
                    writer.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }

        /// <summary>
        /// Mirrors WriteFields. For each field it moves forward with ReadToFollowing, so elements
        /// must come in GetFields order, because the forward-only reader cannot return to an
        /// element it has passed. A nested XmlRoot field must already hold an object on the new
        /// instance, since its fields are set in place.
        /// </summary>
        private void ReadFields(XmlTextReader reader, object obj)
        {
            try
            {
                foreach (FieldInfo fi in obj.GetType().GetFields())
                {
                    if (fi.FieldType.GetCustomAttributes(typeof(XmlRootAttribute), false).Length == 1)
                    {
                        reader.ReadToFollowing(fi.Name);
                        ReadFields(reader, fi.GetValue(obj));
                    }
                    else
                    {
                        if (fi.GetCustomAttributes(typeof(XmlElementAttribute), false).Length == 1)
                        {
                            XmlElementAttribute elementAttribute = (XmlElementAttribute)fi.GetCustomAttributes(typeof(XmlElementAttribute), false)[0];
                            reader.ReadToFollowing(elementAttribute.ElementName);
                        }
                        else
                            reader.ReadToFollowing(fi.Name);

                        // Read moves onto the element's text; when that text is empty, the field
                        // keeps its constructed value. Guid, DateTime (parsed invariantly and
                        // shifted to UTC) and enums by name are parsed specially. Everything else
                        // goes through Convert.ChangeType with the current culture, matching how
                        // it was written.
                        if (reader.Read() && !string.IsNullOrEmpty(reader.Value))
                        {
                            if (fi.FieldType.Equals(typeof(Guid)))
                                fi.SetValue(obj, new Guid(reader.Value));
                            else
                                if (fi.FieldType.Equals(typeof(DateTime)))
                                fi.SetValue(obj, DateTime.Parse(reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal));
                            else
                                if (fi.FieldType.IsEnum)
                                fi.SetValue(obj, Enum.Parse(fi.FieldType, reader.Value));
                            else

                                fi.SetValue(obj, Convert.ChangeType(reader.Value, fi.FieldType));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.LogError(ex);
            }
        }
    }
}
