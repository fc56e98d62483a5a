/*
 * Reads and writes an object's settings by reflection, using only public properties marked with
 * TaskPropertyAttribute, and stores each under its PersistAs name or, when that is empty, the
 * property name. LoadFromXML and SaveToXML map ordinary properties to XML attributes and sensitive
 * ones to child elements. PersistObjectToConnectionString flattens the same properties into a
 * delimited string that GetValueFromConnectionString reads back one value at a time. ConvertValue
 * turns stored text back into the property's type when loading.
 */
using System;
using System.Linq;
using System.Xml;
using System.Reflection;

using Microsoft.SqlServer.Dts.Runtime;

using TelriTor.Common;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Common
{
    public static class PersistHelper
    {
        public static void LoadFromXML(object obj, XmlNode node, IDTSInfoEvents componentEvents)
        {
            AssertHelper.AssertNullArgument(obj, A.a.dc(138494));
            AssertHelper.AssertNullArgument(node, A.a.dc(138501));

            Type type = obj.GetType();
            string objName = type.Name;
            PropertyInfo[] propArr = type.GetProperties();

            XmlAttribute attrDef = null;
            object[] vals = null;
            TaskPropertyAttribute propMeta = null;
            string persistName = null;

            foreach (PropertyInfo prop in propArr)
            {
                vals = prop.GetCustomAttributes(true);
                bool isSensitiveProp = false;
                // A property counts as sensitive when any of its attributes has a full type name
                // equal to a fixed string; the loop stops at the first match.
                for (int i = 0; i <= vals.Length - 1; i++)
                {
                    isSensitiveProp = vals[i].GetType().ToString().Equals(A.a.dc(138510));
                    if (isSensitiveProp)
                        break;
                }
                // Only the first TaskPropertyAttribute on a property is used, because of the break
                // after it is handled; properties without one are left as they are.
                foreach (object val in vals)
                {
                    propMeta = val as TaskPropertyAttribute;
                    if (propMeta != null)
                    {
                        if (!String.IsNullOrEmpty(propMeta.PersistAs))
                            persistName = propMeta.PersistAs;
                        else
                            persistName = prop.Name;

                        object propValue = null;
                        if (isSensitiveProp)
                        {
                            // Sensitive values are read from the inner text of a child node
                            // selected by the persisted name; other values are read from an
                            // attribute of the same name.
                            var propNode = node.SelectSingleNode(persistName);
                            if (propNode != null)
                            {
                                propValue = ConvertValue(prop.PropertyType, propNode.InnerText);
                            }
                        }
                        else
                        {
                            attrDef = node.Attributes[persistName];
                            if (attrDef != null)
                            {
                                if (attrDef.Value != null)
                                {
                                    propValue = ConvertValue(prop.PropertyType, attrDef.Value);
                                }
                            }
                        }

                        // A value that was not found falls back to
                        // ReflectionHelper.GetDefaultValue; if that throws, the exception is
                        // ignored and null is assigned.
                        if (propValue == null)
                        {
                            try
                            {
                                propValue = ReflectionHelper.GetDefaultValue(prop);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        prop.SetValue(obj, propValue, null);
                        break;
                    }
                }
            }
        }

        public static XmlElement SaveToXML(object obj, XmlDocument doc)
        {
            if (obj == null)
                throw new ArgumentNullException(A.a.dc(138613));
            if (doc == null)
                throw new ArgumentNullException(A.a.dc(119819), A.a.dc(138668));

            Type objType = obj.GetType();
            string objName = objType.Name;
            // The element takes the runtime type's short name, so a subclass is saved under its
            // own name.
            XmlElement element = doc.CreateElement(String.Empty, objName, String.Empty);
            PropertyInfo[] propArr = objType.GetProperties();

            object val = null;
            object[] propList = null;
            TaskPropertyAttribute attrAtrib = null;
            string persistName = null;

            foreach (PropertyInfo prop in propArr)
            {
                propList = prop.GetCustomAttributes(true);
                bool isSensitiveProp = false;
                for (int i = 0; i <= propList.Length - 1; i++)
                {
                    // Sensitivity is decided with the same fixed type-name test as in LoadFromXML,
                    // so both methods agree on which properties become child elements.
                    isSensitiveProp = propList[i].GetType().ToString().Equals(A.a.dc(138510));
                    if (isSensitiveProp)
                        break;
                }

                foreach (object propEntry in propList)
                {
                    attrAtrib = propEntry as TaskPropertyAttribute;

                    if (attrAtrib != null)
                    {
                        if (attrAtrib.PersistAs != null && attrAtrib.PersistAs.Length > 0)
                            persistName = attrAtrib.PersistAs;
                        else
                            persistName = prop.Name;

                        val = prop.GetValue(obj, null);
                        // A null value is written as an empty string.
                        string valStr = val != null ? val.ToString() : String.Empty;

                        if (val is DateTime)
                            valStr = ((DateTime)val).ToStringInvariant(A.a.dc(138705));

                        if (!isSensitiveProp)
                        {
                            XmlAttribute attr = null;
                            attr = doc.CreateAttribute(String.Empty, persistName, String.Empty);
                            attr.Value = valStr;
                            element.Attributes.Append(attr);
                        }
                        else
                        {
                            element.AppendChild(SsisHelper.CreateSensitiveElement(doc, persistName, valStr));
                        }

                        break;
                    }
                }
            }
            // The element becomes the document's root, so doc must not already have a document
            // element, since an XmlDocument accepts only one.
            doc.AppendChild(element);

            return element;
        }

        public static object PersistObjectToConnectionString(object obj)
        {
            try
            {
                Type objType = obj.GetType();
                string connString = string.Empty;
                PropertyInfo[] propArr = objType.GetProperties();

                object val = null;
                object[] propList = null;
                TaskPropertyAttribute attrAtrib = null;
                string persistName = null;

                foreach (PropertyInfo prop in propArr)
                {
                    propList = prop.GetCustomAttributes(true);
                    foreach (object propEntry in propList)
                    {
                        attrAtrib = propEntry as TaskPropertyAttribute;

                        if (attrAtrib != null)
                        {
                            if (!string.IsNullOrEmpty(attrAtrib.PersistAs))
                                persistName = attrAtrib.PersistAs;
                            else
                                persistName = prop.Name;

                            // Null values are skipped, so their names do not appear in the result
                            // and GetValueFromConnectionString returns its default for them.
                            val = prop.GetValue(obj, null);
                            if (val == null) break;
                            // Enums are written as their integer value; ConvertValue's Enum.Parse
                            // accepts that numeric text when it is read back.
                            if (val.GetType().IsEnum)
                                val = Convert.ToInt32(val).ToString();

                            // Each pair is name, separator, value, terminator; for example, a
                            // property Port holding 8080 with no PersistAs adds "Port", the
                            // separator, "8080" and the terminator.
                            connString = connString + persistName + A.a.dc(119780) + val.ToString() + A.a.dc(119783);
                            break;
                        }
                    }
                }
                return connString;
            }
            catch (Exception ex)
            {
                // On any exception the method returns a fixed prefix plus the exception text, not
                // a partial string.
                return A.a.dc(138744) + ex.ToString();
            }
        }

        public static string GetValueFromConnectionString(string connectionString, string parameter, string defaultValue)
        {
            // The separator is appended so that the search matches the name as written by
            // PersistObjectToConnectionString, and the value then starts right after the match.
            parameter = parameter + A.a.dc(119780);
            int pos = connectionString.IndexOf(parameter);
            if (pos != -1)
            {
                pos = pos + parameter.Length;
                // When no terminator follows, the value runs to the end of the string.
                int end = connectionString.IndexOf(A.a.dc(119783), pos);
                if (end == -1)
                    return connectionString.Substring(pos);
                return connectionString.Substring(pos, end - pos);
            }
            return defaultValue;
        }

        public static object ConvertValue(Type type, object value)
        {
            // Each branch uses the Convert method for its target type, which parses strings with
            // the current culture; Guid and enum values are parsed from ToString.
            if (type == typeof(Int16))
                return Convert.ToInt16(value);
            else if (type == typeof(Int32))
                return Convert.ToInt32(value);
            else if (type == typeof(Int64))
                return Convert.ToInt64(value);
            else if (type == typeof(Single))
                return Convert.ToSingle(value);
            else if (type == typeof(Double))
                return Convert.ToDouble(value);
            else if (type == typeof(Boolean))
                return Convert.ToBoolean(value);
            else if (type == typeof(byte))
                return Convert.ToByte(value);
            else if (type == typeof(Guid))
                return new Guid(value.ToString());
            else if (type.IsEnum)
                return Enum.Parse(type, value.ToString());
            else if (type == typeof(DateTime))
                return Convert.ToDateTime(value);
            // Any type not listed, such as string, is returned unchanged.
            return value;
        }
    }
}
