/*
 * Reflection utilities that read and write properties and fields by name, invoke methods by name,
 * resolve types and load assemblies, read embedded resources, and report which .NET Framework is
 * present. Several instance-member lookups climb from the runtime type through its base types, so
 * non-public members declared higher in the hierarchy are still found. The instance field and
 * property accessors report an unknown member with ArgumentOutOfRangeException unless the caller
 * asks for silence. SetPropertyValue can convert the incoming value toward the property's type
 * before assigning it. Type resolution tries Type.GetType, then every assembly already loaded in
 * the AppDomain, then loading a named assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TelriTor.Common
{
    public static class ReflectionHelper
    {
        private static object _runtimeInformation;

        public static object RuntimeInformation
        {
            get { return _runtimeInformation; }
            private set { _runtimeInformation = value; }
        }

        /// <summary>
        /// Each of these probes returns true when Type.GetType resolves the named type from this
        /// assembly or the core library. GetDotNetVersionReflection checks them in a fixed order
        /// and takes the first that succeeds.
        /// </summary>
        private static bool IsNet46OrNewer()
        {
            return Type.GetType("System.Reflection.AssemblyMetadataAttribute") != null;
        }

        private static bool IsNet461OrNewer()
        {
            return Type.GetType("System.Func`3") != null;
        }

        private static bool IsNet462OrNewer()
        {
            return Type.GetType("System.EventHandler`1") != null;
        }

        private static bool IsNet47OrNewer()
        {
            return Type.GetType("System.Reflection.BindingFlags") != null;
        }

        public static bool IsNet45OrNewer()
        {
            return Type.GetType("System.Reflection.ReflectionContext") != null;
        }

        /// <summary>
        /// Tries three sources in turn, each guarded so that an exception only moves on to the
        /// next. The first is the Release value under the v4 Full setup key in the 32-bit registry
        /// view, the second is the TargetFrameworkAttribute, and the third is the type probes. Each
        /// source labels its answer differently, such as "4.8", "Compiled for ..." or "Variation of
        /// ...". When all three fail, the fixed "Unable to determine" text is returned.
        /// </summary>
        public static string GetDotNetFrameworkVersion()
        {
            try
            {
                // OpenSubKey returns null when the key is absent, and the null-conditional below
                // turns that into a null value rather than an exception.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    object versionKeyValue = baseKey?.GetValue("Release");
                    // Only an int Release value is mapped; a missing value or one of another kind
                    // falls through to the attribute check. A value below every threshold in
                    // GetDotNetVersion returns an empty string from here rather than falling
                    // through.
                    if (versionKeyValue is int)
                    {
                        int versionValue = (int)versionKeyValue;
                        return GetDotNetVersion(versionValue);
                    }
                }
            }
            catch { }

            // Fallback: attempt reflection or runtime inspection
            try
            {
                // Read target framework from the entry (or executing) assembly
                var asm = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                // Only the first TargetFrameworkAttribute is used, and its FrameworkName text is
                // reported unchanged after the "Compiled for" prefix.
                var attrs = asm.GetCustomAttributes(typeof(TargetFrameworkAttribute), false).OfType<TargetFrameworkAttribute>().FirstOrDefault();
                if (attrs != null)
                    return $"Compiled for {attrs.FrameworkName}";
            }
            catch { }

            // final fallback
            var versionFromReflection = GetDotNetVersionReflection();
            // A null result from the probes, meaning none of them matched, leads to the last
            // message.
            if (!string.IsNullOrEmpty(versionFromReflection))
                return "Variation of " + versionFromReflection;

            return "Unable to determine .NET version";
        }


        /// <summary>
        /// Thresholds are tested from the highest down, so the first one the key reaches wins. For
        /// example, 461900 is below 528040 but at least 461808, which gives "4.7.2". Keys below the
        /// lowest threshold give an empty string.
        /// </summary>
        private static string GetDotNetVersion(int releaseKey)
        {
            if (releaseKey >= 533325) return "4.8.1 or later";
            if (releaseKey >= 528040) return "4.8";
            if (releaseKey >= 461808) return "4.7.2";
            if (releaseKey >= 461308) return "4.7.1";
            if (releaseKey >= 460798) return "4.7";
            if (releaseKey >= 394802) return "4.6.2";
            if (releaseKey >= 394254) return "4.6.1";
            if (releaseKey >= 393295) return "4.6";
            if (releaseKey >= 379893) return "4.5.2";
            if (releaseKey >= 378675) return "4.5.1";
            if (releaseKey >= 378389) return "4.5";
            return "";
        }

        /// <summary>
        /// Probes run from the newest label down, and the first true probe decides the result. Null
        /// means none of the five probed types resolved.
        /// </summary>
        private static string GetDotNetVersionReflection()
        {
            if (IsNet47OrNewer()) return "4.7";
            if (IsNet462OrNewer()) return "4.6.2";
            if (IsNet461OrNewer()) return "4.6.1";
            if (IsNet46OrNewer()) return "4.6";
            if (IsNet45OrNewer()) return "4.5";
            return null;
        }

        // Returns the DefaultValueAttribute value for the property, or a default value for the type.
        public static object GetDefaultValue(PropertyInfo prop)
        {
            // When several attributes are present, the first one returned is used, and its Value
            // is returned even when that value is null. For example, [DefaultValue(5)] on an int
            // gives 5; without the attribute an int gives the zeroed instance 0, and a string
            // gives null.
            object[] attributes = prop.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true);

            if (attributes.Length > 0)
            {
                return ((System.ComponentModel.DefaultValueAttribute)attributes[0]).Value;
            }
            else if (prop.PropertyType.IsValueType)
            {
                return Activator.CreateInstance(prop.PropertyType);
            }

            return null;
        }
        /// <summary>
        /// Returns text of embedded file inside your code.
        /// </summary>
        /// <param name="asm">Assembly object. If you pass null this method will try to get assembly from which its was called.</param>
        /// <param name="folderName">Folder name excluding namespace part.For example to read Sample.sql file inside folder "DataPreBuild" your folder name should be "DataPreBuild". Namespace will be: AssemblyNmae.FolderName.FileName </param>
        /// <param name="resourceName">File name eg:Sample.sql </param>
        /// <returns>File text as string.</returns>
        public static string GetEmbeddedResourceFileText(Assembly asm, string folderName, string resourceName)
        {
            // GetCallingAssembly here yields the assembly whose code called this method.
            if (asm == null)
            {
                asm = Assembly.GetCallingAssembly();
            }

            string resPath = "";

            // Example resource name: assembly "App", folder "DataPreBuild" and file "Sample.sql"
            // give "App.DataPreBuild.Sample.sql", and with no folder the name is "App.Sample.sql".
            // The name must match the manifest name exactly, including case. A missing resource
            // gives a null stream, which the StreamReader constructor rejects with
            // ArgumentNullException.
            if (string.IsNullOrEmpty(folderName))
            {
                resPath = asm.GetName().Name + "." + resourceName;
            }
            else
            {
                resPath = asm.GetName().Name + "." + folderName + "." + resourceName;
            }

            using (System.IO.Stream stream = asm.GetManifestResourceStream(resPath))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Lists the exact manifest names that GetAsmRes and GetResourceAsByteArray expect.
        /// </summary>
        public static string[] GetResourceNames(Assembly asm)
        {
            return asm.GetManifestResourceNames();
        }

        /// <summary>
        /// Unlike GetAsmRes, a missing resource returns an empty array instead of throwing. The
        /// buffer is sized from the stream length and filled by a single Read call.
        /// </summary>
        public static byte[] GetResourceAsByteArray(string resourceName, Assembly asm)
        {
            byte[] fileBytes = new byte[0];
            using (Stream fileStream = asm.GetManifestResourceStream(resourceName))
            {
                if (fileStream != null)
                {
                    fileBytes = new byte[fileStream.Length];
                    int amt = fileStream.Read(fileBytes, 0, (int)fileStream.Length);
                }
            }
            return fileBytes;
        }

        /// <summary>
        /// Only non-public static fields declared on typ itself are searched. A public field, or a
        /// name that matches nothing, raises the generic Exception below.
        /// </summary>
        public static void SetStaticField(Type typ, string fldName, object fldVal)
        {
            FieldInfo fld = typ.GetField(fldName, BindingFlags.Static | BindingFlags.NonPublic);

            if (fld != null)
            {
                // The target is null because the field is static.
                fld.SetValue(null, fldVal);
            }
            else
            {
                throw new Exception(@"Unable to find STATIC field : " + fldName + " in  " + typ.ToString());
            }
        }

        // Gets static field value
        // Eg: T GetStaticField<T>(typeof(System.Collections.ArrayList).Assembly.GetType("System.Collections.ArrayList"),"_emptyArray");
        public static T GetStaticField<T>(Type typ, string fldName)
        {
            // Uses the same lookup as SetStaticField, but a missing field yields default(T)
            // instead of throwing. A stored value of another type makes the cast throw
            // InvalidCastException.
            FieldInfo fld = typ.GetField(fldName, BindingFlags.Static | BindingFlags.NonPublic);

            T val = default(T);

            if (fld != null)
            {
                val = (T)fld.GetValue(null);
            }

            return val;
        }


        public static T GetStaticField<T>(object obj, string typName, string fldName)
        {

            // obj only selects the assembly in which typName is looked up, so typName must be the
            // namespace-qualified type name.
            return GetStaticField<T>(obj.GetType().Assembly.GetType(typName), fldName);
        }


        /// <summary>
        /// Returns true only when the AssemblyDescriptionAttribute of the assembly containing LcMgr
        /// contains "Trial". The Contains test is ordinal, so case matters. Any exception ends in
        /// false.
        /// </summary>
        public static bool IsTrialAssembly()
        {
            try
            {
                AssemblyDescriptionAttribute descAttr = typeof(LcMgr).Assembly.GetAttribute<AssemblyDescriptionAttribute>();
                if (descAttr != null)
                {
                    return descAttr.Description.Contains("Trial");
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns null when the assembly carries no attribute of type T. SingleOrDefault throws
        /// InvalidOperationException if it carries several.
        /// </summary>
        private static T GetAttribute<T>(this Assembly a) where T : Attribute
        {
            var attr = a.GetCustomAttributes(typeof(T), false);
            if (attr == null || attr.Length == 0)
            {
                return default(T);
            }

            return attr.OfType<T>().SingleOrDefault();
        }


        /// <summary>
        /// resName is the full manifest name, with no assembly or folder prefix added. A missing
        /// resource yields a null stream, which StreamReader rejects.
        /// </summary>
        public static string GetAsmRes(Assembly asm, string resName)
        {
            using (Stream fileStream = asm.GetManifestResourceStream(resName))
            using (StreamReader reader = new StreamReader(fileStream))
            {
                return reader.ReadToEnd();
            }
        }

        // Gets the name of the member (Field/Property etc) as string
        public static string PropertyName<T, P>(Expression<Func<T, P>> property) where T : class
        {
            // The cast needs a plain member access: x => x.Name gives "Name", and x =>
            // x.Address.City gives the last member, "City". A method call such as x =>
            // x.ToString() throws InvalidCastException.
            MemberExpression body = (MemberExpression)property.Body;
            return body.Member.Name;
        }

        // Gets the property info by name, searching base types as well
        public static PropertyInfo GetPropertyInfo(System.Type type, string propertyName)
        {
            // GetProperty with NonPublic does not return private properties declared on a base
            // type, so the loop asks each level in turn from the runtime type upward and stops at
            // the first hit. A name that matches at no level returns null. type must not be null
            // on entry.
            PropertyInfo info = null;
            do
            {
                info = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                type = type.BaseType;
            } while (info == null && type != null);
            return info;
        }

        public static object GetPropertyValue(object obj, string propertyName)
        {

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            System.Type type = obj.GetType();
            PropertyInfo info = GetPropertyInfo(type, propertyName);

            if (info == null)
            {
                throw new ArgumentOutOfRangeException(
                    "propertyName",
                    string.Format(
                        "Couldn't find property {0} in type {1}",
                        propertyName,
                        type.FullName));
            }
            return info.GetValue(obj, null);

        }


        /// <summary>
        /// Assigns val through an already resolved propInfo. safe turns a null propInfo into a
        /// silent no-op, and castType converts val toward the property type first. isSetterPrivate
        /// invokes the setter method found with non-public members included, instead of calling
        /// PropertyInfo.SetValue. A conversion error never propagates: val keeps whatever it held
        /// when the error occurred, so the setter may still throw.
        /// </summary>
        public static void SetPropertyValue(object obj, System.Type objType, PropertyInfo propInfo, string propName, object val, bool isSetterPrivate = false, bool safe = false, bool castType = false)
        {
            if (propInfo == null)
            {
                if (safe) return;

                throw new ArgumentOutOfRangeException("propName",
                    string.Format("Couldn't find property {0} in type {1}",
                    propName, objType.FullName));
            }

            if (castType)
            {
                System.Type destPropType = propInfo.PropertyType;
                // A Nullable target converts to its underlying type; for example int? becomes int,
                // so "5" turns into 5, which the int? property then accepts.
                System.Type destTypeGuessed = IsNullableType(destPropType) ? Nullable.GetUnderlyingType(destPropType) : destPropType;

                try
                {
                    // A null value headed for an enum property is passed through untouched.
                    if (!(destTypeGuessed.IsEnum && val == null))
                    {
                        object newVal;
                        // The string form of val, which is null when val is not a string, is
                        // offered to EnumHelper.TryParseEnum first. On success, its output
                        // replaces val.
                        if (EnumHelper.TryParseEnum(val as string, destTypeGuessed, out newVal))
                        {
                            val = newVal;
                        }
                        else
                        {
                            // "on" becomes true, and "off" or an empty string become false. Any
                            // other text goes through bool.Parse, which accepts "true" or "false"
                            // in any case and throws FormatException for text such as "yes".
                            if (destTypeGuessed == typeof(bool) && val is string)
                            {
                                switch (val as string)
                                {
                                    case "on":
                                        val = true;
                                        break;
                                    case "off":
                                    case "":
                                        val = false;
                                        break;
                                    default:
                                        val = bool.Parse((string)val);
                                        break;
                                }
                            }
                            else if (val != null)
                            {
                                // Other types go through Convert.ChangeType: "42" to int gives 42,
                                // and the double 3.7 to int gives 4 by rounding. A null val skips
                                // this step and stays null.
                                val = Convert.ChangeType(val, destTypeGuessed);
                            }
                        }
                    }
                }
                catch (FormatException fex)
                {
                    if (destTypeGuessed == typeof(bool) && val is string)
                    {
                        string boolTxt = (string)val;

                        switch (boolTxt)
                        {
                            case "on":
                                val = true;
                                break;
                            case "off":
                            case "":
                                val = false;
                                break;
                        }
                    }
                }
                catch (Exception fex)
                {

                }

            }

            if (isSetterPrivate)
            {
                // GetSetMethod(true) includes non-public setters, so a private set accessor can be
                // called this way.
                var result = propInfo.GetSetMethod(true).Invoke(obj, new object[] { val });
            }
            else
            {
                propInfo.SetValue(obj, val, null);
            }
        }

        static bool IsNullableType(Type type)
        {
            // True for a closed Nullable such as int?, and false for types such as string or int.
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }



        /// <summary>
        /// Resolves the property through GetPropertyInfo, so non-public and base-class properties
        /// are found, then delegates to the overload above. With safe set, an unknown name does
        /// nothing.
        /// </summary>
        public static void SetPropertyValue(object obj, string propertyName, object val, bool isSetterPrivate = false, bool safe = false, bool castType = false)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            System.Type type = obj.GetType();
            PropertyInfo propInfo = GetPropertyInfo(type, propertyName);
            ReflectionHelper.SetPropertyValue(obj, type, propInfo, propertyName, val, isSetterPrivate, safe, castType);
        }

        /// <summary>
        /// Compares the public instance properties of self's runtime type between self and to. For
        /// each property that differs it records the name with self's value, and it also records
        /// every alwaysInclude name regardless of equality. Names in ignore are skipped before
        /// anything else, so they win over alwaysInclude. If either object is null, the result is
        /// an empty dictionary. to must be of self's type or derived from it, because that type's
        /// getters are invoked on it.
        /// </summary>
        public static Dictionary<string, object> GetPropertyDiff(object self, object to, PropertyCompareOptions options, string[] alwaysInclude = null, string[] ignore = null)
        {

            var diff = new Dictionary<string, object>();

            if (self != null && to != null)
            {
                Type type = self.GetType();
                var lstAlwaysInclude = new List<string>(alwaysInclude ?? new string[0]);
                var lstIgnore = new List<string>(ignore ?? new string[0]);

                foreach (var pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (lstIgnore.Contains(pi.Name))
                        continue;

                    object selfValue = type.GetProperty(pi.Name).GetValue(self, null);
                    object toValue = type.GetProperty(pi.Name).GetValue(to, null);

                    // With the option on, null strings become empty on both sides, so null against
                    // "" is not a difference, and the value recorded is "" rather than null. A
                    // null options object behaves as if the switch were off.
                    if (options != null && options.TreatBlankAsNull)
                    {
                        if (pi.PropertyType == typeof(string))
                        {
                            if (selfValue == null)
                                selfValue = string.Empty;

                            if (toValue == null)
                                toValue = string.Empty;
                        }
                    }

                    // Otherwise, values arrive boxed, so the reference test alone would flag equal
                    // numbers and Equals decides. For example, Age 30 on both sides is two
                    // distinct boxes, but Equals is true, so no entry is added. Name "A" against
                    // "B" records Name as "A", and a null self value against a non-null one
                    // records null.
                    if (lstAlwaysInclude.Contains(pi.Name))  // We want this property anyway
                        DataHelper.AddOrUpdateCI(diff, pi.Name, selfValue);
                    else if (selfValue != toValue && (selfValue == null || !selfValue.Equals(toValue)))
                        DataHelper.AddOrUpdateCI(diff, pi.Name, selfValue);
                }

                return diff;
            }

            return diff;
        }

        /// <summary>
        /// Walks from type toward object because GetField on a derived type does not return private
        /// fields of its base types. Returns the first match, public or not, or null.
        /// </summary>
        private static FieldInfo FindFieldInfo(System.Type type, string propertyName)
        {
            FieldInfo info = null;
            do
            {
                info = type.GetField(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                type = type.BaseType;
            } while (info == null && type != null);
            return info;
        }

        /// <summary>
        /// Same walk as FindFieldInfo, except that public fields are not matched.
        /// </summary>
        private static FieldInfo FindPrivateFieldInfo(System.Type type, string propertyName)
        {
            FieldInfo info = null;
            do
            {
                info = type.GetField(propertyName, BindingFlags.Instance | BindingFlags.NonPublic);
                type = type.BaseType;
            } while (info == null && type != null);
            return info;
        }

        /// <summary>
        /// Reads public or non-public instance fields anywhere in the hierarchy. Throws
        /// ArgumentNullException for a null obj and ArgumentOutOfRangeException for an unknown
        /// name.
        /// </summary>
        public static object GetFieldValue(object obj, string fieldName)
        {

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            System.Type type = obj.GetType();
            FieldInfo info = FindFieldInfo(type, fieldName);

            if (info == null)
            {
                throw new ArgumentOutOfRangeException(
                    "fieldName",
                    string.Format(
                        "Couldn't find field {0} in type {1}",
                        fieldName,
                        type.FullName));
            }
            return info.GetValue(obj);

        }

        /// <summary>
        /// Works like GetFieldValue, except that a public field of that name is reported as
        /// missing.
        /// </summary>
        public static object GetPrivateFieldValue(object obj, string fieldName)
        {

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            System.Type type = obj.GetType();
            FieldInfo fldInfo = FindPrivateFieldInfo(type, fieldName);

            if (fldInfo == null)
            {
                throw new ArgumentOutOfRangeException(
                    "fieldName",
                    string.Format(
                        "Couldn't find field {0} in type {1}",
                        fieldName,
                        type.FullName));
            }
            return fldInfo.GetValue(obj);

        }


        /// <summary>
        /// Unlike GetPropertyInfo, this looks only at the runtime type, so a private property
        /// declared on a base class is not found and raises ArgumentOutOfRangeException. A value of
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        public static T GetPrivatePropertyValue<T>(object obj, string propName)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            PropertyInfo pi = obj.GetType().GetProperty(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) as PropertyInfo;
            if (pi == null)
                throw new ArgumentOutOfRangeException("propName", string.Format("Property {0} was not found in Type {1}", propName, obj.GetType().FullName));

            return (T)pi.GetValue(obj, null);
        }

        /// <summary>
        /// Performs the same base-type walk as FindFieldInfo, written inline, and casts the value
        /// to T.
        /// </summary>
        public static T GetPrivateFieldValue<T>(object obj, string propName)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            Type t = obj.GetType();
            FieldInfo fi = null;
            while (fi == null && t != null)
            {
                fi = t.GetField(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                t = t.BaseType;
            }
            if (fi == null) throw new ArgumentOutOfRangeException("propName", string.Format("Field {0} was not found in Type {1}", propName, obj.GetType().FullName));

            return (T)fi.GetValue(obj);
        }


        /// <summary>
        /// Existence is checked first, so an unknown name gives ArgumentOutOfRangeException.
        /// InvokeMember with SetProperty then calls the setter, public or not, with val as the only
        /// argument. As in GetPrivatePropertyValue, only the runtime type is searched.
        /// </summary>
        public static void SetPrivatePropertyValue<T>(object obj, string propName, T val)
        {
            System.Type t = obj.GetType();
            if (t.GetProperty(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) == null)
                throw new ArgumentOutOfRangeException("propName", string.Format("Property {0} was not found in Type {1}", propName, obj.GetType().FullName));
            t.InvokeMember(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, obj, new object[] { val });
        }

        /// <summary>
        /// obj holds a boxed struct. SetValue changes the field inside that box, so the caller sees
        /// the change by unboxing obj afterwards; setting a field on an unboxed copy would be lost.
        /// The field is found with the same base-type walk as SetPrivateFieldValue.
        /// </summary>
        public static void SetFieldValueForStruct<T>(ref object obj, string propName, T val)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            Type t = obj.GetType();
            FieldInfo fi = null;
            while (fi == null && t != null)
            {
                fi = t.GetField(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                t = t.BaseType;
            }
            if (fi == null) throw new ArgumentOutOfRangeException("propName", string.Format("Field {0} was not found in Type {1}", propName, obj.GetType().FullName));
            fi.SetValue(obj, val);
        }

        /// <summary>
        /// Same as SetFieldValueForStruct but without ref. For a struct, this only takes effect
        /// when the caller keeps and later unboxes the same boxed object it passed in.
        /// </summary>
        public static void SetPrivateFieldValue<T>(object obj, string propName, T val)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            Type t = obj.GetType();
            FieldInfo fi = null;
            while (fi == null && t != null)
            {
                fi = t.GetField(propName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                t = t.BaseType;
            }
            if (fi == null) throw new ArgumentOutOfRangeException("propName", string.Format("Field {0} was not found in Type {1}", propName, obj.GetType().FullName));
            fi.SetValue(obj, val);
        }

        /// <summary>
        /// Uses FindFieldInfo, so public and non-public fields of base types are found. SetValue
        /// performs no conversion, so val must already fit the field type or ArgumentException is
        /// thrown.
        /// </summary>
        public static void SetFieldValue(object obj, string fieldName, object val)
        {

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            System.Type type = obj.GetType();
            FieldInfo info = FindFieldInfo(type, fieldName);

            if (info == null)
            {
                throw new ArgumentOutOfRangeException("fieldName",
                  string.Format("Couldn't find field {0} in type {1}",
                  fieldName,
                  type.FullName));
            }
            info.SetValue(obj, val);
        }


        /// <summary>
        /// Uses reflection to create an instance of type {T}
        /// </summary>
        public static T CreateInstance<T>(Type typ, object[] args = null)
        {
            // The cast throws InvalidCastException when the created object is not a T.
            return (T)CreateInstance(typ, args);
        }

        /// <summary>
        /// Uses reflection to create an instance of type {T}
        /// </summary>
        public static object CreateInstance(Type typ, object[] args = null)
        {
            // A null args array selects the public parameterless constructor. Otherwise Activator
            // picks the constructor that matches the runtime types of args.
            if (args == null)
                return Activator.CreateInstance(typ);

            return Activator.CreateInstance(typ, args);
        }

        /// <summary>
        /// Builds one ListItem per enum value from its name and boxed value. The order is the one
        /// Enum.GetValues returns, which is ascending by the unsigned magnitude of the values.
        /// </summary>
        public static List<ListItem> GetEnumList(Type enumType)
        {
            List<ListItem> enumValList = new List<ListItem>();
            int i = 0;
            foreach (var eVal in Enum.GetValues(enumType))
            {
                ListItem elem = new ListItem(Enum.GetName(enumType, eVal), eVal);
                enumValList.Add(elem);
                i += 1;
            }

            return enumValList;
        }

        /// <summary>
        /// An Assembly argument is searched directly; anything else is turned into a name with
        /// ToString and loaded with Assembly.Load. If that load throws FileNotFoundException and
        /// loadFromAppDomainOnFail is set, already loaded assemblies are scanned for a matching
        /// simple name; otherwise the exception is rethrown. When no type is found, typ reaches the
        /// Type-based overload as null.
        /// </summary>
        public static object CallMethod(object assemblyNameOrInstance, string className, string methodName, object[] parameterForTheMethod, bool staticMethod = true, System.Func<string, Type, Type[], System.Reflection.MethodInfo> getmethod = null, bool ignoreParaTypes = false, bool loadFromAppDomainOnFail = false)
        {
            System.Reflection.Assembly asm = assemblyNameOrInstance as System.Reflection.Assembly;
            System.Type typ = null;

            if (asm != null)
            {
                typ = asm.GetType(className);
            }
            else
            {
                try
                {
                    typ = Assembly.Load(assemblyNameOrInstance.ToString()).GetType(className);
                }
                catch (FileNotFoundException fex)
                {
                    if (loadFromAppDomainOnFail)
                    {
                        foreach (var appDomainAsm in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            if (appDomainAsm.GetName().Name == assemblyNameOrInstance.ToString())
                            {
                                asm = appDomainAsm;
                                typ = asm.GetType(className);
                                break;
                            }

                        }
                    }
                    else
                    {
                        throw;
                    }
                }

            }

            return CallMethod(typ, methodName, parameterForTheMethod, staticMethod, getmethod, ignoreParaTypes);
        }

        /// <summary>
        /// Resolves the method in one of three ways. A getmethod callback decides when one is
        /// given. ignoreParaTypes looks up public methods by name alone, which throws
        /// AmbiguousMatchException when overloads exist. Otherwise, the runtime types of the
        /// arguments select the overload. parameterForTheMethod must not be null.
        /// </summary>
        public static object CallMethod(System.Type type, string methodName, object[] parameterForTheMethod, bool staticMethod = true, System.Func<string, Type, Type[], System.Reflection.MethodInfo> getmethod = null, bool ignoreParaTypes = false)
        {
            object oRet = null;
            var mi = default(System.Reflection.MethodInfo);
            object instance = null;
            Type[] paramTypes;
            int i = 0;

            // Verify we have the right type of argument
            try
            {
                // Create an array for the parameters based
                // upon the size of the passed in array
                paramTypes = new Type[parameterForTheMethod.GetUpperBound(0) + 1];

                // Iterate the array getting the types of the objects
                // in the current element
                foreach (var obj in parameterForTheMethod)
                {
                    // A null argument leaves its slot null, and GetMethod(string, Type[]) throws
                    // ArgumentNullException on a null element. Null arguments therefore need
                    // getmethod or ignoreParaTypes.
                    if (obj != null)
                    {
                        paramTypes[i] = obj.GetType();
                    }

                    i += 1;
                }

                // Get the method info. Use the instance
                // type if we don't have a type for the class
                if (getmethod != null)
                {
                    mi = getmethod(methodName, type, paramTypes);
                }
                else if (ignoreParaTypes)
                {
                    mi = type.GetMethod(methodName);
                }
                else
                {
                    mi = type.GetMethod(methodName, paramTypes);
                }

                // A static method is invoked with a null target. The instance branch builds a
                // fresh object through the public parameterless constructor on every call, so no
                // instance state carries over between calls.
                if (staticMethod)
                {
                    oRet = mi.Invoke(null, parameterForTheMethod);
                }
                else
                {
                    //  Create an instance of the Class, then invoke the
                    //  method with the parameters
                    instance = type.GetConstructor(Type.EmptyTypes).Invoke(null);
                    oRet = mi.Invoke(instance, parameterForTheMethod);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                mi = null;
                instance = null;
                type = null;
                paramTypes = null;
            }

            return oRet;
        }


        /// <summary>
        /// Invokes a method on an existing instance and discards its result. Without types, public
        /// and non-public instance methods are searched by name; an AmbiguousMatchException from
        /// overloads is caught and resolved to the first method named methodName in GetMethods
        /// order. With types, only public methods matching those parameter types are considered,
        /// and ambiguity is rethrown.
        /// </summary>
        public static void CallMethod(object instance, string methodName, object[] parameters = null, Type[] types = null)
        {
            System.Reflection.MethodInfo method = null;
            try
            {
                if (types == null)
                {
                    method = instance.GetType().GetMethod(methodName, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                }
                else
                {
                    method = instance.GetType().GetMethod(methodName, types);
                }

            }
            catch (AmbiguousMatchException exc)
            {
                if (types == null)
                {
                    method = instance.GetType().GetMethods(BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).First(delegate (MethodInfo mi)
                    {
                        return mi.Name == methodName;
                    });
                }
                else
                {
                    throw;
                }
            }

            object result = method.Invoke(instance, parameters);
        }


        /// <summary>
        /// Unlike CallMethod on an instance, this also searches non-public methods when types are
        /// given and has no ambiguity fallback. It returns the invoked method's result, which is
        /// null for a void method.
        /// </summary>
        public static object CallMethodWithReturn(object instance, string methodName, object[] parameters = null, Type[] types = null)
        {
            MethodInfo method = null;
            if (types == null)
            {
                method = instance.GetType().GetMethod(methodName, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            }
            else
            {
                method = instance.GetType().GetMethod(methodName, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, types, null);
            }

            return method.Invoke(instance, parameters);
        }

        /// <summary>
        /// GetEntryAssembly can be null, for instance when the code runs under an unmanaged host.
        /// defaultName then stands in, and with no default an Exception is thrown.
        /// </summary>
        public static string GetExecAsmName(string defaultName = "")
        {
            if (Assembly.GetEntryAssembly() == null)
            {
                if (!string.IsNullOrEmpty(defaultName))
                    return defaultName;
                else
                    throw new Exception("Calling process must be an interactive user application");
            }

            return Assembly.GetEntryAssembly().GetName().Name;
        }

        public static string GetFileVersion(Assembly assembly)
        {

            // The version read is that of the given assembly, or of the assembly holding this code
            // when none is given.
            Assembly executingAssembly = assembly ?? Assembly.GetExecutingAssembly();
            string filePath = "";
            // Location is empty for an assembly loaded from bytes, which skips both reads and
            // returns an empty string.
            if (executingAssembly != null)
            {
                filePath = executingAssembly.Location;
            }

            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    return FileVersionInfo.GetVersionInfo(filePath).FileVersion;
                }
                catch (Exception ex)
                {
                    // If FileVersionInfo fails, the AssemblyFileVersionAttribute is read instead.
                    // Single throws unless exactly one such attribute exists, and that failure
                    // also ends in an empty string.
                    try
                    {
                        return executingAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true).Cast<AssemblyFileVersionAttribute>().Single().Version.ToString();
                    }
                    catch (Exception ex2)
                    {
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Lookup order: first Type.GetType, which searches this assembly and the core library or
        /// honours an assembly-qualified name; then each assembly loaded in the AppDomain, where
        /// the first match wins; finally assemblyName is loaded with LoadAssembly and searched.
        /// Every GetType call passes throwOnError as false, so a missing type gives null.
        /// </summary>
        public static Type GetTypeFromName(string typeName, string assemblyName)
        {
            Type foundType = Type.GetType(typeName, false);
            if (foundType != null)
            {
                return foundType;
            }

            foreach (Assembly cureAsm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foundType = cureAsm.GetType(typeName, false);
                if (foundType != null)
                {
                    break;
                }
            }

            if (foundType != null)
            {
                return foundType;
            }

            if (!string.IsNullOrEmpty(assemblyName))
            {
                Assembly loadedAsm = LoadAssembly(assemblyName);
                if (loadedAsm != null)
                {
                    // The type is looked up in the assembly just loaded.
                    foundType = loadedAsm.GetType(typeName, false);
                    if (foundType != null)
                    {
                        return foundType;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Assembly.Load treats the text as an assembly display name, and its failures are
        /// swallowed. The text is then tried as a file path with LoadFrom, whose exceptions are not
        /// caught. Returns null when neither attempt applies.
        /// </summary>
        public static Assembly LoadAssembly(string assemblyName)
        {
            Assembly asm = null;
            try
            {
                asm = Assembly.Load(assemblyName);
            }
            catch { }


            if (asm != null)
            {
                return asm;
            }

            if (File.Exists(assemblyName))
            {
                asm = Assembly.LoadFrom(assemblyName);
                if (asm != null)
                {
                    return asm;
                }
            }
            return null;

        }

        public static Type GetTypeFromName(string typeName)
        {
            return GetTypeFromName(typeName, null);
        }

        /// <summary>
        /// Null covers both an unresolved type and, in the Type overload, any failure to read the
        /// member.
        /// </summary>
        public static object GetStaticProperty(string typeName, string property)
        {
            Type typ = GetTypeFromName(typeName);

            if (typ == null)
            {
                return null;
            }

            return GetStaticProperty(typ, property);
        }

        public static object GetStaticProperty(Type type, string property)
        {
            object resultX = null;
            try
            {
                // Combining GetField with GetProperty lets one call read either a public static
                // field or a public static property. Every exception, including the one for an
                // unknown name, becomes null, so a member holding null looks the same as a missing
                // one.
                resultX = type.InvokeMember(property, BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField | BindingFlags.GetProperty, null, type, null);
            }
            catch
            {
                return null;
            }

            return resultX;
        }

        /// <summary>
        /// Sets an enum-typed public property from a name or a number. A null target returns null,
        /// and a null value or an unknown property returns the target unchanged. An empty name or a
        /// non-enum property throws ArgumentException.
        /// </summary>
        public static object SetEnumTypeProperty(object targetObj, string propertyName, object propertyValue, bool ignoreCase, string preferredNameOnDup = "PowerPack")
        {
            //: Validation
            if (targetObj == null) { return null; }
            if (propertyName == null || propertyName.Length < 1) { throw new ArgumentException("The 'propertyName' cannot be null or empty."); }
            if (propertyValue == null) { return targetObj; }

            //: Retrieve the list of public properties on the target object and retrieve the target property.
            System.Reflection.PropertyInfo targetProperty = null;

            var propInfoArray = targetObj.GetType().GetProperties();
            var propsWithTheSameName = propInfoArray.Where(pInfo => pInfo.Name == propertyName);
            // When several properties share the name, the one whose DeclaringType name contains
            // preferredNameOnDup is used, and First throws if none does.
            if (propsWithTheSameName.Count() > 1 && !string.IsNullOrEmpty(preferredNameOnDup))
            {
                targetProperty = propInfoArray.First(pInfo => pInfo.Name == propertyName && pInfo.DeclaringType != null && pInfo.DeclaringType != null && pInfo.DeclaringType.FullName.Contains(preferredNameOnDup));
            }
            else
            {
                targetProperty = propsWithTheSameName.FirstOrDefault();
            }

            if (targetProperty == null) { return targetObj; }


            //: Validations
            if (targetProperty.PropertyType.IsEnum == false) { throw new ArgumentException("Property named '" + propertyName + "' was not of an enum type."); }

            //: If we get a string, convert it.
            if (propertyValue is string)
            {
                // Enum.Parse accepts member names, comma-separated flag names and numeric text,
                // and ignoreCase makes name matching case-insensitive; unknown text throws
                // ArgumentException. The parsed result, or a numeric input, then goes through
                // Convert.ToUInt64 and Enum.ToObject. For example, with Red = 2, "red" under
                // ignoreCase gives Red, then 2, then Red again. A negative underlying value makes
                // ToUInt64 throw OverflowException.
                propertyValue = Enum.Parse(targetProperty.PropertyType, (string)propertyValue, ignoreCase);
            }

            //: Convert the integer into the target enum and assign to target object.
            targetProperty.SetValue(targetObj, Enum.ToObject(targetProperty.PropertyType, System.Convert.ToUInt64(propertyValue)), null);

            return targetObj;

        }
    }
}
