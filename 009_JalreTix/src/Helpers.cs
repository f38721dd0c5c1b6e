/*
 * Converts objects to and from indented UTF-8 XML text through XMLSerializerCUS, maps scanner scan
 * modes to bit depths, and writes exceptions to the log. The two serialization methods mirror each
 * other. One writes through an XmlTextWriter into a memory stream and decodes the bytes to a
 * string. The other encodes the string back to UTF-8 bytes and reads them with an XmlTextReader.
 * Both catch every exception, log it through LogError and return null, so callers must check the
 * result for null rather than catch.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

using DalneRio;
using Galretia.Logic.TaskEngine;

namespace JalreTix
{
    public static class Helpers
    {
        #region XML Serialization Methods
        /// <summary>
        /// Serializes an object to XML.
        /// </summary>
        /// <param name="xmlObject">Object to serialize.</param>
        /// <param name="type">Type of the object to serialize.</param>
        public static string SerializeObject(object xmlObject, Type type)
        {
            try
            {
                MemoryStream xmlMemStream = new MemoryStream();
                XmlTextWriter xmlWriter = new XmlTextWriter(xmlMemStream, Encoding.UTF8);
                xmlWriter.Formatting = Formatting.Indented;

                XMLSerializerCUS xmlSerializer = new XMLSerializerCUS(type);
                xmlSerializer.Serialize(xmlWriter, xmlObject);

                string xmlizedString = UTF8ByteArrayToString(xmlMemStream.ToArray());

                xmlWriter.Close();
                return xmlizedString;
            }
            catch (Exception ex)
            {
                // A failure reaches the caller only as a null result; the exception details go to
                // the log.
                LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Deserializes an XML serialized object.
        /// </summary>
        /// <param name="xmlizedString">The string containing serialiized XML.</param>
        /// <param name="type">Type of the object to deserialize into.</param>
        public static object DeserializeObject(string xmlizedString, Type type)
        {
            try
            {
                MemoryStream xmlMemStream = new MemoryStream(StringToUTF8ByteArray(xmlizedString));
                XmlTextReader xmlReader = new XmlTextReader(xmlMemStream);
                // With no resolver, external DTDs or entities referenced by the input are not
                // loaded while reading.
                xmlReader.XmlResolver = null;

                XMLSerializerCUS xmlSerializer = new XMLSerializerCUS(type);
                object xmlObject = xmlSerializer.Deserialize(xmlReader);

                xmlReader.Close();
                return xmlObject;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return null;
            }
        }		// DeserializeObject()

        /// <summary>
        /// Decodes with a plain UTF8Encoding, so it matches the bytes StringToUTF8ByteArray
        /// produces for DeserializeObject.
        /// </summary>
        private static string UTF8ByteArrayToString(byte[] characters)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        private static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
        #endregion XML Serialization Methods

        #region Scan Mode Help Methods
        /// <summary>
        /// Returns number of bits per pixel based on the scan mode
        /// </summary>
        /// <param name="scanMode">Mode to scan</param>
        /// <returns>Bits per pixel</returns>
        public static int GetBitsPerPixel(Galretia.Logic.TaskEngine.ScanModeType scanMode)
        {
            // Black-and-white modes give 1 bit, gray and indexed color give 8, and 24-bit color
            // plus any unlisted mode give 24; for example GRAYTONE returns 8.
            switch (scanMode)
            {
                case Galretia.Logic.TaskEngine.ScanModeType.BWTHRESHOLD:
                case Galretia.Logic.TaskEngine.ScanModeType.BWADAPTIVE: return 1;
                case Galretia.Logic.TaskEngine.ScanModeType.GRAYTONE:
                case Galretia.Logic.TaskEngine.ScanModeType.COLORINDEXED: return 8;
                case Galretia.Logic.TaskEngine.ScanModeType.COLOR24BIT: return 24;
                default: return 24;
            }
        }
        #endregion

        public static void LogError(Exception ex)
        {
            // Writes the message and the stack trace as one Error-level entry, separated by a CRLF
            // and an indented Stacktrace heading.
            Log.WriteLine(Log.Level.Error, ex.Message + "\r\n   Stacktrace:\r\n" + ex.StackTrace);
        }
    }
}
