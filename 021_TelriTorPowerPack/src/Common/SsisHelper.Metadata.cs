/*
 * Helpers that SSIS components use to read and write package metadata and runtime values. They
 * resolve a setting by access mode, read and write package variables under dispenser locks, look
 * up custom properties, collect output columns with their external columns, and find the
 * properties where a component differs from a freshly created default instance.
 * GetValueForSelectedAccessMode reaches variables through ReadVariable and GetVariableValue, and
 * WriteVariable goes through SetVariable. GetProp and its typed wrappers share
 * GetCustPropFromCollection, which can use a lookup built once by GetMetaCustomPropertyLookup. The
 * remaining members serialize to and from XML and read pipeline buffer cells according to their
 * SSIS data type.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using System.Reflection;
using System.Xml.Serialization;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Common
{
    public static partial class SsisHelper
    {
        /// <summary>
        /// Direct mode returns directValue unchanged. Variable mode reads from the dispenser when
        /// one is given, and from the plain Variables collection otherwise. ConnectionString mode
        /// acquires the named or numbered connection and turns the result into a string. Any other
        /// mode throws InvalidDataException.
        /// </summary>
        public static object GetValueForSelectedAccessMode(ValueAccessMode mode, object directValue, string varName, string connNameOrId, Variables vars, Connections conns, VariableDispenser varsDisp, bool returnFileContentForConn = false)
        {
            switch (mode)
            {
                case ValueAccessMode.Direct:
                    return directValue;
                case ValueAccessMode.Variable:
                    // The dispenser path checks that the variable exists and holds a read lock
                    // while reading it; the vars path reads straight from the collection with no
                    // lock.
                    if (varsDisp != null)
                        return ReadVariable(varsDisp, varName);

                    return GetVariableValue(vars, varName);
                case ValueAccessMode.ConnectionString:
                    // Passing null to AcquireConnection means no transaction. Whatever object
                    // comes back is converted with ToString, and that string is either returned or
                    // used as the path handed to FileHelper.ReadAllText.
                    var connInfo = conns[connNameOrId].AcquireConnection(null);
                    var connStr = connInfo.ToString();
                    if (returnFileContentForConn)
                        return FileHelper.ReadAllText(connStr, false);

                    return connStr;
                default:
                    throw new InvalidDataException("Invalid AccessMode Provided: " + mode.ToString());
            }
        }

        /// <summary>
        /// The filter is an exclusion list: an enum {A, B, C} with filter [B] gives [A, C]. A null
        /// filter or an empty one keeps every value. Contains compares boxed values with Equals, so
        /// the filter entries must be values of the same enum type; a boxed int 1 never matches the
        /// enum member whose value is 1.
        /// </summary>
        public static ArrayList GetEnumValues(Type enumType, List<object> filter = null)
        {
            Array arr = null;
            ArrayList objStates = new ArrayList();

            arr = Enum.GetValues(enumType);
            if (filter == null)
            {

                objStates.AddRange(arr);

                return objStates;
            }

            foreach (object s in arr)
                if (!filter.Contains(s))
                    objStates.Add(s);
            return objStates;
        }

        /// <summary>
        /// Helper (Collects all Output Columns (Without Input mapped columns if loadInputMappedCol is false) Pass extColList if you want to collect and return ExtraColumns or new instance of extColList to add extra columns
        /// </summary>
        /// <param name="output"></param>
        /// <param name="extColList"></param>
        /// <param name="loadExtCols"></param>
        /// <param name="loadInputMappedCol"></param>
        /// <returns></returns>
        public static List<IColumnInfo> LoadOutputColumns(IDTSOutput100 output, ref List<IColumnInfo> extColList, bool loadExtCols = false, bool loadInputMappedCol = false)
        {
            // Caller-supplied columns are keyed by ID when Id > 0 and by name otherwise. Columns
            // read from the output always have real IDs and go only into the ID lookup.
            Dictionary<int, IColumnInfo> exColLookup = new Dictionary<int, IColumnInfo>();
            Dictionary<string, IColumnInfo> exColLookupByName = new Dictionary<string, IColumnInfo>();

            // When extColList is null, external columns are built from the output's external
            // metadata. When it is given, that list is used as is and the output's external
            // metadata collection is never read.
            if (extColList == null)
            {
                if (output != null)
                {
                    if (output.ExternalMetadataColumnCollection != null)
                    {
                        foreach (IDTSExternalMetadataColumn100 extCol in output.ExternalMetadataColumnCollection)
                        {
                            // Dictionary.Add throws ArgumentException on a repeated ID.
                            // IsManuallyAdded comes from the column's custom property and falls
                            // back to false.
                            exColLookup.Add(extCol.ID, new ColumnInfoBase()
                            {

                                Id = extCol.ID,
                                Name = extCol.Name,
                                DataType = extCol.DataType,
                                Length = extCol.Length,
                                Precision = extCol.Precision,
                                Scale = extCol.Scale,
                                CodePage = extCol.CodePage,
                                IsManuallyAdded = GetPropertyValue(extCol.CustomPropertyCollection, SsisInfo.PropKeys.IsManuallyAdded, false)
                            });
                        }
                    }
                }
            }
            else
            {
                foreach (var extCol in extColList)
                {
                    // A repeated ID, or a repeated name among the columns with Id <= 0, makes
                    // Dictionary.Add throw.
                    if (extCol.Id > 0)
                        exColLookup.Add(extCol.Id, extCol);
                    else
                        exColLookupByName.Add(extCol.Name, extCol);
                }
            }

            List<IColumnInfo> dynColList = new List<IColumnInfo>();

            if (output != null)
            {
                foreach (IDTSOutputColumn100 dynCol in output.OutputColumnCollection)
                {
                    // A column is included when loadInputMappedCol is true or when
                    // GetMappedColumnId returns 0 or less.
                    if (loadInputMappedCol || GetMappedColumnId(dynCol) <= 0)
                    {
                        var col = new ColumnInfoBase(dynCol.Name, dynCol.DataType, dynCol.Length, dynCol.Precision, dynCol.Scale, dynCol.CodePage, null);

                        col.Id = dynCol.ID;
                        col.Description = dynCol.Description;
                        foreach (IDTSCustomProperty100 prop in dynCol.CustomPropertyCollection)
                        {
                            // The FunctionInfoBag property is left out of the properties copied
                            // onto the column info.
                            if (prop.Name == ConnMgrSsisInfo.PropKeys.FunctionInfoBag) continue;
                            col.AddProperty(prop.Name, prop.Value);
                        }
                        // A link to an external column is only attempted when
                        // ExternalMetadataColumnID > 0. A match by ID wins. Only if that fails is
                        // the output column's own name tried, and names can only match
                        // caller-supplied columns with Id <= 0. With no match, ExternalColumn is
                        // left unset.
                        if (dynCol.ExternalMetadataColumnID > 0)
                        {
                            if (exColLookup.ContainsKey(dynCol.ExternalMetadataColumnID))
                                col.ExternalColumn = exColLookup[dynCol.ExternalMetadataColumnID];
                            else if (exColLookupByName.ContainsKey(dynCol.Name))
                            {
                                col.ExternalColumn = exColLookupByName[dynCol.Name];
                            }
                        }
                        dynColList.Add(col);

                    }
                }
            }

            // Only the ID-keyed lookup goes back to the caller. If a caller list held columns with
            // Id <= 0, they are absent from the list returned here.
            if (loadExtCols)
                extColList = exColLookup.Values.ToList();


            return dynColList;
        }

        public static List<ListItem> GetSeperatorList()
        {
            // Each entry of LookupCodeToValue becomes one ListItem built from its key and its
            // value.
            return LookupCodeToValue.Select(x => new ListItem(x.Key, x.Value)).ToList();
        }
        /// <summary>
        /// Null or empty input gives an empty string. Otherwise the lowercased code is looked up,
        /// and an unknown code is returned in its original casing; for example, if "XYZ" is not a
        /// key, "XYZ" comes back.
        /// </summary>
        public static string GetSeperatorValueFromCode(string valsep)
        {
            if (string.IsNullOrEmpty(valsep)) return "";

            var name = valsep.ToLowerInvariant();
            if (LookupCodeToValue.ContainsKey(name))
                return LookupCodeToValue[name];

            return valsep;
        }
        public static IDTSInput100 GetInput(IDTSComponentMetaData100 meta)
        {
            // Only index 0 is used, so a component with several inputs is served its first input.
            return meta.InputCollection[0];
        }
        public static IDTSOutput100 GetOutput(IDTSComponentMetaData100 meta)
        {
            // Outputs are scanned in collection order and the first one that is not an error
            // output is returned. The result is null when every output is an error output or there
            // are none.
            for (var i = 0; i < meta.OutputCollection.Count; i++)
            {
                var output = meta.OutputCollection[i];
                if (output.IsErrorOut) continue;
                return output; // important - skip error input/outputs
            }
            return null;
        }

        /// <summary>
        /// With the default includeErrOut = true, every output is returned in collection order.
        /// </summary>
        public static List<IDTSOutput100> GetOutputs(IDTSComponentMetaData100 meta, bool includeErrOut = true)
        {
            var outputs = meta.OutputCollection;
            List<IDTSOutput100> res = new List<IDTSOutput100>();

            foreach (IDTSOutput100 output in outputs)
            {
                if (!includeErrOut)
                {
                    if (output.IsErrorOut)
                        continue;
                }

                res.Add(output);
            }

            return res;
        }

        /// <summary>
        /// Returns the first error output in collection order, or null if the component has none.
        /// </summary>
        public static IDTSOutput100 GetErrorOutput(IDTSComponentMetaData100 meta)
        {
            for (var i = 0; i < meta.OutputCollection.Count; i++)
            {
                var output = meta.OutputCollection[i];
                if (!output.IsErrorOut) continue;
                return output; // this is error ouput!!!
            }
            return null;
        }
        /// <summary>
        /// A missing property throws. Otherwise the value is unboxed to T, so T must match the
        /// stored type exactly; for example, a stored int cannot be read as long.
        /// </summary>
        public static T GetCustomPropFromInput<T>(IDTSInput100 input, string propName, T defaultVal)
        {
            var val = GetCustPropFromCollection(input.CustomPropertyCollection, propName);
            if (val == null) throw new Exception("Can't Input Property for InputID=" + input.ID + " PropertyName=" + propName);
            return (T)val.Value;
        }
        public static void SetCustPropFromCollection(IDTSCustomPropertyCollection100 customPropertyCollection, string customPropertyName, object value)
        {
            customPropertyCollection[customPropertyName].Value = value;
        }

        public static IDTSCustomProperty100 GetCustPropFromCollection(IDTSCustomPropertyCollection100 customPropertyCollection, string customPropertyName)
        {
            return GetCustPropFromCollection(customPropertyCollection, customPropertyName, null);
        }
        /// <summary>
        /// When a lookup is given, only the lookup is consulted and the collection argument is
        /// ignored. Without a lookup, the collection is scanned by exact, case-sensitive name and
        /// the first match is returned. In both cases a miss gives null.
        /// </summary>
        public static IDTSCustomProperty100 GetCustPropFromCollection(IDTSCustomPropertyCollection100 customPropertyCollection, string customPropertyName, Dictionary<string, IDTSCustomProperty100> lookup)
        {
            if (lookup != null)
            {
                return lookup.ContainsKey(customPropertyName) ? lookup[customPropertyName] : null;
            }

            foreach (IDTSCustomProperty100 prop in customPropertyCollection)
            {
                if (prop.Name == customPropertyName)
                    return prop;
            }
            return null;
        }
        /// <summary>
        /// A missing property or a null value gives defValue. A decimal read with an int default is
        /// converted with Convert.ToInt32, which rounds halves to even (2.5m gives 2 and 3.5m gives
        /// 4). Any other type mismatch makes the unboxing cast throw InvalidCastException.
        /// </summary>
        public static T GetProp<T>(IDTSComponentMetaData100 meta, string propName, T defValue, Dictionary<string, IDTSCustomProperty100> lookup = null)
        {
            var prop = GetCustPropFromCollection(meta.CustomPropertyCollection, propName, lookup);
            if (prop == null) return defValue;
            var val = prop.Value;
            if (val != null)
            {
                if (val is decimal && defValue is int) // Handle decimal as INT
                    val = Convert.ToInt32(val);

                return (T)val;
            }
            return defValue;
        }
        /// <summary>
        /// Built once so that repeated GetProp calls can look names up instead of scanning the
        /// collection. A repeated property name makes Add throw.
        /// </summary>
        public static Dictionary<string, IDTSCustomProperty100> GetMetaCustomPropertyLookup(IDTSComponentMetaData100 meta)
        {
            var lookup = new Dictionary<string, IDTSCustomProperty100>();

            foreach (IDTSCustomProperty100 prop in meta.CustomPropertyCollection)
            {
                lookup.Add(prop.Name, prop);
            }

            return lookup;
        }
        /// <summary>
        /// The template's values are compared with those of a new instance that holds only the
        /// defaults set by ProvideComponentProperties. Properties the new instance lacks are
        /// skipped. The result maps each differing name to the template's IDTSCustomProperty100
        /// object, not to its raw value. object.Equals compares the boxed values including their
        /// type, so an int 1 against a decimal 1 counts as different.
        /// </summary>
        public static Dictionary<string, object> GetNonDefaultPropsForComponent(IDTSComponentMetaData100 template)
        {
            var customProps = new Dictionary<string, object>();

            var instanceMeta = CreateComponentInstance(template, out var instance);

            var templateCustomPropLookup = GetMetaCustomPropertyLookup(template);
            var instanceCustomPropLookup = GetMetaCustomPropertyLookup(instanceMeta);

            foreach (var pair in templateCustomPropLookup)
            {
                var propName = pair.Key;
                var propVal = pair.Value;

                if (!instanceCustomPropLookup.ContainsKey(propName)) continue;

                // The stored values of the two property objects are compared.
                if (!object.Equals(instanceCustomPropLookup[propName].Value, propVal.Value))
                    customProps.Add(propName, propVal);
            }


            return customProps;
        }
        public static IDTSComponentMetaData100 CreateComponentInstance(IDTSComponentMetaData100 template, out IDTSDesigntimeComponent100 instance)
        {
            // If no FunctionInfoBag property exists, the class ID stays an empty string.
            var componentClassId = "";

            foreach (var customPropObj in template.CustomPropertyCollection)
            {
                var customProp = (IDTSCustomProperty100)customPropObj;
                if (customProp.Name == ConnMgrSsisInfo.PropKeys.FunctionInfoBag)
                {
                    // The first matching property's value, converted with ToString, becomes the
                    // ComponentClassID for the new instance.
                    componentClassId = customProp.Value.ToString();
                    break;
                }
            }


            // A new Package and a data flow task are created just to host the component instance.
            // The TaskHost's InnerObject is cast to MainPipe, so the executable that
            // TypeNameDataFlow adds has to be a data flow.
            var package = new Package();
            var mainPipe = (MainPipe)((TaskHost)package.Executables.Add(TypeNameDataFlow)).InnerObject;

            IDTSComponentMetaData100 instanceCompMeta =
            mainPipe.ComponentMetaDataCollection.New();

            instanceCompMeta.Name = SsisInfo.ComponentMetaDataName;
            instanceCompMeta.ComponentClassID = componentClassId;

            // Instantiate builds the design-time component from ComponentClassID.
            // ProvideComponentProperties then fills in its default properties, and these must
            // exist before anything compares against them.
            instance = instanceCompMeta.Instantiate();
            instance.ProvideComponentProperties();
            return instanceCompMeta;
        }

        public static void RemoveRuntimeConnections(IDTSComponentMetaData100 meta)
        {
            meta.RuntimeConnectionCollection.RemoveAll();
        }
        public static void CreateRuntimeConnection(IDTSComponentMetaData100 meta, string name, string desc, bool clearall)
        {
            // With clearall set, the new runtime connection ends up as the only one on the
            // component.
            if (clearall) RemoveRuntimeConnections(meta);
            var runTimeConn = meta.RuntimeConnectionCollection.New();
            runTimeConn.Name = name;
            runTimeConn.Description = desc;
        }

        public static Stream GetResourceStreamFromCurrentAssembly(string resourcePath)
        {
            // GetExecutingAssembly is the assembly that contains SsisHelper, not the caller's
            // assembly. GetManifestResourceStream returns null for an unknown resource name, and
            // the caller owns the returned stream.
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream(resourcePath);
            return stream;
        }

        public static void WriteVariable(VariableDispenser variables, string variableName, object value)
        {
            SsisHelper.SetVariable(variables, variableName, value);
        }

        /// <summary>
        /// First checks that the variable exists, then takes a read lock on it, reads it through
        /// GetVariableValue and releases the lock in finally, even when the read throws.
        /// </summary>
        public static object ReadVariable(VariableDispenser variables, string variableName)
        {
            #region Read Variables
            try
            {
                if (!variables.Contains(variableName))
                {
                    throw new Exception(String.Format("Variable {0} Not Found in the collection. Make sure you defined variable at Package level", variableName));
                }
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                //Workaround : Sometimes in BIDS when user is using transactional variables then Variable.Contains method will throw Specified cast is not Valid Message
                Variables vars = null;
                // Fallback existence check against the Variables collection returned by the
                // dispenser.
                variables.GetVariables(ref vars);
                if (!vars.Contains(variableName))
                {
                    throw new Exception(String.Format("Variable {0} Not Found in the collection. Make sure you defined variable at Package level", variableName));
                }
            }

            // Try to aquire a shared lock.
            Variables vars2 = null;
            try
            {
                variables.LockOneForRead(variableName, ref vars2);

                // The null check comes before the read, and the finally block only unlocks when
                // the lock actually produced a collection.
                if (vars2 == null) throw new Exception("Variable Lock failed. Variable Name=" + variableName);
                return GetVariableValue(vars2, variableName);
            }
            finally
            {
                // Unlock user variables.
                if (vars2 != null)
                    vars2.Unlock();
            }
            #endregion
        }
        public static object GetVariableValue(Variables variables1, string variableName)
        {
            // Names starting with "$", the SSIS parameter form such as $Project::Name, are read
            // with GetSensitiveValue so that parameters marked sensitive still give their actual
            // value. Other names, such as User::Count, use Value.
            if (variableName.StartsWith("$"))
            {
                return variables1[variableName].GetSensitiveValue();
            }
            else
            {
                return variables1[variableName].Value;
            }

        }
        public static void SetVariable(VariableDispenser variables, string variableName, object value)
        {
            // Conversion to the variable's type is on by default.
            SetVariable(variables, variableName, value, true);
        }
        public static void SetVariable(VariableDispenser variables, string variableName, object value, bool converType)
        {
            // Existence is checked before locking, so a missing name throws without taking any
            // lock.
            if (!variables.Contains(variableName))
            {
                throw new Exception(String.Format("Variable {0} Not Found in the collection. Make sure you defined variable at Package level", variableName));
            }

            Variables vars = null;
            try
            {
                // Takes a write lock. The finally block releases it on every path, including when
                // a conversion throws.
                variables.LockOneForWrite(variableName, ref vars);
                if (vars == null)//Lock Failed so just skip
                    throw new Exception("Can't lock Package for write opertion Variable=" + variableName);//Is just to prevent null exception below

                if (converType)
                {
                    var var = vars[variableName];
                    if (value == null) //Varioable doesn't accept null
                        var.Value = null;
                    else
                    {
                        // A UInt16 type code is handled as a char variable; for example, the
                        // string "A" becomes 'A'. This conversion sits outside the try below, so a
                        // failure here reaches the caller.
                        if (var.DataType == TypeCode.UInt16) //Handle Char
                            var.Value = Convert.ToChar(value);
                        else if (var.DataType == TypeCode.Object)
                        {
                            // Object-typed variables take the value exactly as given.
                            var.Value = value; //Directly Assign
                        }
                        else
                        {
                            try
                            {
                                // Convert.ChangeType uses the current culture when converting
                                // strings; for example, "42" stored into an Int32 variable becomes
                                // 42.
                                var.Value = Convert.ChangeType(value, var.DataType);
                            }
                            catch (Exception)
                            {
                                // When conversion fails, a DateTimeOffset going into a DateTime
                                // variable is converted to local time. Any other value is assigned
                                // unconverted.
                                if (var.DataType == TypeCode.DateTime && value is DateTimeOffset) //Try To recover failure
                                    var.Value = ((DateTimeOffset)value).LocalDateTime;
                                else
                                    var.Value = value;
                            }
                        }
                    }
                }
                else
                    vars[variableName].Value = value; //Directly Assign
            }
            finally
            {
                if (vars != null)//make sure it was not null before unlocking
                    vars.Unlock();
            }
        }

        public static void SetTaskProperty(TaskHost th, string propName, object propVal)
        {
            // Looks the task property up by name and sets it on the TaskHost itself.
            th.Properties[propName].SetValue(th, propVal);
        }

        /// <summary>
        /// The typed wrappers below pass no lookup, so each call scans the component's property
        /// collection.
        /// </summary>
        private static string GetStringProp(IDTSComponentMetaData100 meta, string propName, string defValue)
        {
            return GetProp<string>(meta, propName, defValue, null);
        }

        private static int GetIntProp(IDTSComponentMetaData100 meta, string propName, int defValue)
        {
            return GetProp<int>(meta, propName, defValue, null);
        }

        private static bool GetBoolProp(IDTSComponentMetaData100 meta, string propName, bool defValue)
        {
            return GetProp<bool>(meta, propName, defValue, null);
        }

        /// <summary>
        /// Null or empty XML gives null, not an empty list.
        /// </summary>
        public static List<T> DeserializeListObject<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            var xmlSerializer = new XmlSerializer(typeof(List<T>));
            // The string is encoded as UTF-8 bytes and handed to the serializer as a stream.
            var stream = new MemoryStream(StrToByteArray(xml));
            var xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8);

            return (List<T>)xmlSerializer.Deserialize(stream);

        }
        static byte[] StrToByteArray(string str)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            return encoding.GetBytes(str);
        }
        /// <summary>
        /// A null list gives an empty string, so null turns into "" here and back into null through
        /// DeserializeListObject.
        /// </summary>
        public static string SerializeListObject<T>(List<T> obj)
        {
            if (obj == null) return string.Empty;

            var memoryStream = new MemoryStream();
            var xmlSerializer = new XmlSerializer(typeof(List<T>));
            var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

            xmlSerializer.Serialize(xmlTextWriter, obj);

            // Reads the whole underlying MemoryStream and decodes the bytes as UTF-8.
            return ByteArrayToString(((MemoryStream)xmlTextWriter.BaseStream).ToArray());
        }

        static string ByteArrayToString(byte[] characters)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            string constructedString = encoding.GetString(characters);

            return constructedString;
        }
        private static XmlWriterSettings CreateXmlWriterSettings()
        {
            // No XML declaration is written, and the output is indented.
            XmlWriterSettings xmlWriterSettings = new()
            {
                OmitXmlDeclaration = true,
                Indent = true
            };
            return xmlWriterSettings;
        }


        /// <summary>
        /// Serializes an object in to an xml string
        /// </summary>
        /// <param name="toSerialize">Object to serialize</param>
        /// <returns>Indented Xml String</returns>
        public static string SerializeObject(object toSerialize)
        {
            using StringWriter textWriter = new(CultureInfo.InvariantCulture);

            // The XmlWriter is disposed before ToString so its buffered output has reached
            // textWriter. A null argument fails at GetType.
            using (var xmlWriter = XmlWriter.Create(textWriter, CreateXmlWriterSettings()))
            {
                new XmlSerializer(toSerialize.GetType()).Serialize(xmlWriter, toSerialize);
            }

            return textWriter.ToString();
        }


        /// <summary>
        /// Deserializes an xml node in to an object of the given type
        /// </summary>
        /// <param name="element">Xml Node Element</param>
        /// <param name="type">Type to deserialize</param>
        /// <returns>An object of the given type</returns>
        public static object DeserializeObject(System.Xml.XmlNode element, Type type)
        {
            // A null element or empty inner XML gives null.
            object output = null;
            if (element != null)
            {
                if (!string.IsNullOrEmpty(element.InnerXml))
                {
                    XmlSerializer serializer = new XmlSerializer(type);
                    // When the first child node is text, the content is treated as Base64 of UTF-8
                    // XML and decoded before deserializing. Otherwise the inner XML is
                    // deserialized directly.
                    if (element.ChildNodes[0].NodeType != System.Xml.XmlNodeType.Text) //Plain XML, otherwise Base64 (XMLHelper uses Base64 for most of the places)
                    {
                        output = serializer.Deserialize(new StringReader(element.InnerXml));
                    }
                    else
                    {
                        output = serializer.Deserialize(new StringReader(Encoding.UTF8.GetString(CryptUtil.ByteArrayFromBase64String(element.InnerXml))));
                    }
                }
            }
            return output;
        }
        public static void LaunchURL(String url)
        {
            var myProcess = Process.Start(url);
        }
        public static bool IsTestHost()
        {
            // Upper-casing gives a case-insensitive substring match on the current process name.
            return Process.GetCurrentProcess().ProcessName.ToUpperInvariant().Contains("UPGCHECK");
        }
        public static bool IsDesignMode()
        {
            var processName = Process.GetCurrentProcess().ProcessName.ToUpperInvariant();
            // A substring match, so any process whose name contains one of these entries counts as
            // design mode; for example, "devenv" becomes "DEVENV" and matches.
            return Array.Exists(new String[] { "DTSDEBUGHOST", "DEVENV", "SSDT", "SSDTI", "BDSVS" }, x => processName.Contains(x));
        }

        /// <summary>
        /// Reads one buffer cell according to its SSIS type. Blob types are read in full, binary
        /// types can come back as Base64 when requested, and a null cell gives null.
        /// </summary>
        internal static object GetRowValue(DataType data_type, int column_index, PipelineBuffer buffer, bool base64encode = false)
        {

            try
            {
                if (data_type == DataType.DT_NTEXT)
                {
                    var blob = (BlobColumn)(object)buffer[column_index];
                    // DT_NTEXT is decoded as UTF-16 (Encoding.Unicode), and DT_TEXT below in the
                    // ANSI code page its columns are given (StringHelper.GetDefaultCodePage).
                    return blob.IsNull ? (object)null : System.Text.Encoding.Unicode.GetString(blob.GetBlobData(0, (int)blob.Length));
                }
                else if (data_type == DataType.DT_TEXT)
                {
                    var blob = (BlobColumn)(object)buffer[column_index];
                    return blob.IsNull ? (object)null : System.Text.Encoding.GetEncoding(TelriTor.Common.StringHelper.GetDefaultCodePage()).GetString(blob.GetBlobData(0, (int)blob.Length));
                }
                else if (data_type == DataType.DT_IMAGE)
                {
                    var blob = (BlobColumn)(object)buffer[column_index];
                    // DT_IMAGE gives either the raw bytes or, when base64encode is set, a Base64
                    // string of them.
                    return blob.IsNull ? (object)null : (base64encode ? CryptUtil.Base64Encode(blob.GetBlobData(0, (int)blob.Length)) : blob.GetBlobData(0, (int)blob.Length));
                }
                else if (data_type == DataType.DT_BYTES)
                {
                    try
                    {
                        // For DT_BYTES a null cell makes GetBytes throw ColumnIsNullException, and
                        // that exception is turned into a null result.
                        var bytesA = buffer.GetBytes(column_index);
                        return base64encode ? CryptUtil.Base64Encode(bytesA) : bytesA;
                    }
                    catch (ColumnIsNullException)
                    {
                        return (object)null;
                    }
                }
                else
                {
                    // Every other type is read through the buffer indexer.
                    return buffer[column_index];
                }
            }
            catch (COMException ex)
            {
                // COM errors whose message mentions CopySafeVariantInternal are wrapped with the
                // column index and type. All other COM errors are rethrown.
                if (ex.Message.Contains("CopySafeVariantInternal"))
                    throw new Exception(String.Format("Error while reading data from column {0} type {1}", column_index, data_type), ex);
                throw ex;

            }
        }

        internal static void SetRowValue(PipelineBuffer buffer, object objValue, ColumnInfoBase columnInfo, CultureInfo culture = null)
        {
            // Writes to the column's BufferColumnIndex using its DataType. The culture, null by
            // default, is passed on to SetBufferValue.
            SetBufferValue(buffer, columnInfo.BufferColumnIndex, objValue, columnInfo.DataType, null, culture, columnInfo, false, false, false);
        }
    }
}
