/*
 * Serializes any object to an indented XML fragment with no XML declaration and no default xsi or
 * xsd namespace attributes.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GalteVio
{
    public static class XmlExtension
    {
        /// <summary>
        /// Serializes the current object to an Xml structure.
        /// </summary>
        /// <returns>The current object as an Xml structure.</returns>
        public static string Serialize<T>(this T value)
        {
            // A null value yields an empty string instead of XML.
            if (value == null)
                return string.Empty;
            try
            {
                // A namespace list holding only the empty name stops the serializer from writing
                // its default xmlns:xsi and xmlns:xsd declarations.
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

                // The runtime type is used, so a derived object passed as a base type still writes
                // its own members.
                XmlSerializer xmlSerializer = new XmlSerializer(value.GetType());
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.OmitXmlDeclaration = true;
                using (var textWriter = new StringWriter())
                {
                    using (var xmlWriter = XmlWriter.Create(textWriter, xmlWriterSettings))
                    {
                        xmlSerializer.Serialize(xmlWriter, value, namespaces);
                        return textWriter.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception, with the original available as
                // InnerException.
                throw new Exception("An error occurred", ex);
            }
        }
    }
}
