/*
 * Turns enum types into lists of (value, display text) pairs and reads LicenseType values out of
 * SKU strings. ToList gets each value's display text from GetEnumDescription and lets a
 * caller-supplied dictionary override it. The ordered license list is built from ToList output,
 * filtered by name prefix and suffix through getLic. Parsing uppercases the SKU and returns the
 * first LicenseType whose name the SKU starts with, or throws or returns Unknown when none
 * matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;

namespace TelriTor.Common
{
    public class LcHelper
    {
        /// <summary>
        /// Values come in Enum.GetValues order. An empty or null excludefilter keeps every value;
        /// otherwise any value whose name starts with the filter is dropped, so "SSIS" would drop
        /// SSIS_PP_ENT. A customDescription entry for a value takes precedence over its
        /// DescriptionAttribute text.
        /// </summary>
        public static List<KeyValuePair<Enum, string>> ToList(Type type, string excludefilter = "", Dictionary<Enum, string> customDescription = null)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            var list = new List<KeyValuePair<Enum, string>>();

            // Get all the items        
            foreach (Enum value in Enum.GetValues(type))
                if (String.IsNullOrEmpty(excludefilter) || !value.ToString().StartsWith(excludefilter)) //skip if it should be excluded
                {
                    string description = GetEnumDescription(value);
                    if (customDescription != null)
                        if (customDescription.ContainsKey(value))
                            description = customDescription[value];


                    list.Add(new KeyValuePair<Enum, string>(value, description));
                }

            return list;
        }

        /// <summary>
        /// Gets the description of an enum
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static string GetEnumDescription(Enum value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            string description = value.ToString();
            // Finds the enum field whose name equals the value's ToString text and uses its first
            // DescriptionAttribute. Without such an attribute, the member name itself is returned.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(description)
                    .GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                description = attributes[0].Description;

            return description;
        }

        /// <summary>
        /// The list starts with SSIS_PP_ENT, SSIS_PP_PRO and SSIS_PP_STD. It then adds every
        /// SSIS_PP_ value ending in ENT, PRO, STD, WKS and TRIAL, group by group. Those three
        /// leading values also match their suffix groups, and the list is not de-duplicated, so
        /// each of them appears twice.
        /// </summary>
        public static List<LicenseType> GetSsisPowerPackLicenseTypesOrdered()
        {
            var all = ToList(typeof(LicenseType));
            var listOrder = new List<LicenseType>();
            List<LicenseType> prod = new List<LicenseType>();
            prod.Add(LicenseType.SSIS_PP_ENT);
            prod.Add(LicenseType.SSIS_PP_PRO);
            prod.Add(LicenseType.SSIS_PP_STD);
            
            var ent = getLic(all, "ENT");
            var pro = getLic(all, "PRO");
            var std = getLic(all, "STD");
            var wks = getLic(all, "WKS");
            var trl = getLic(all, "TRIAL");
            listOrder.AddRange(prod);
            listOrder.AddRange(ent);
            listOrder.AddRange(pro);
            listOrder.AddRange(std);
            listOrder.AddRange(wks);
            listOrder.AddRange(trl);


            return listOrder;

        }

        /// <summary>
        /// Both the prefix and the suffix test are case-sensitive and run on the enum member name.
        /// The Select is lazy, but each caller's AddRange enumerates it at once.
        /// </summary>
        private static IEnumerable<LicenseType> getLic(List<KeyValuePair<Enum, string>> all,string endsWith, string startSKUwith = "SSIS_PP_")
        {
            var filtered = all.FindAll(p => p.Key.ToString().StartsWith(startSKUwith) && p.Key.ToString().EndsWith(endsWith));

            return filtered.Select(a => (LicenseType)a.Key);
        }

        private static IEnumerable<LicenseType> GetAllLicenseTypes() { 
            return Enum.GetValues(typeof (LicenseType)).Cast<LicenseType>().ToList();
        }

        /// <summary>
        /// Hyphens become underscores before matching, so "SSIS-PP-PRO-1Y" is handled as
        /// "SSIS_PP_PRO_1Y" and matches SSIS_PP_PRO.
        /// </summary>
        public static LicenseType ParseLicenseType(string skuOrType,bool throwEx=true)
        {
            return ParseLicenseTypeFromSku(skuOrType.Replace("-", "_"), throwEx);
        }

        /// <summary>
        /// The first enum name, in declaration value order, that forms a prefix of the uppercased
        /// SKU wins. As a result, a shorter name listed before a longer one with the same start
        /// takes precedence. When nothing matches, throwEx decides between throwing an exception
        /// and returning LicenseType.Unknown.
        /// </summary>
        public static LicenseType ParseLicenseTypeFromSku(string sku,bool throwEx=true)
        {
            sku = sku.ToUpperInvariant();

            foreach (var enumLc in GetAllLicenseTypes())
                if (sku.StartsWith(enumLc.ToString().Replace("-", "_").ToUpperInvariant())) {  
                    return enumLc;
                }

            if (throwEx)
                throw new Exception("Incorrect License detected ! " + sku);
            else
                return LicenseType.Unknown;
        }

    }
    
}
