/*
 * Maps enum members to EnumItem records of numeric value, name and description, found by
 * reflection. Each enum type is built once, then cached under a lock in static dictionaries keyed
 * by Type. The public lookups turn a value into a description, a description into a value, or list
 * all pairs. They all read one per-type table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace IxreVik.Common
{
    public class EnumItem
    {
        /// <summary>
        /// Cache per enum type, keyed by the member's numeric value.
        /// </summary>
        static Dictionary<Type, Dictionary<long, EnumItem>> _dict = new Dictionary<Type, Dictionary<long, EnumItem>>();
        /// <summary>
        /// The same items keyed by the value's decimal text, built from _dict on first request.
        /// </summary>
        static Dictionary<Type, Dictionary<string, EnumItem>> _dictStrKey = new Dictionary<Type, Dictionary<string, EnumItem>>();
        public long Value { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public static Dictionary<string, EnumItem> GetEnumItemsStrKeyDict(Type enumType)
        {
            // This lock is held while GetEnumItemsDict takes the _dict lock, and that method never
            // takes this lock, so the two are always taken in the same order.
            lock (_dictStrKey)
            {
                if (_dictStrKey.ContainsKey(enumType))
                {
                    return _dictStrKey[enumType];
                }
                var dict =   GetEnumItemsDict(enumType);
                Dictionary<string, EnumItem> strKeyDict = new Dictionary<string, EnumItem>();
                foreach (var keyValuePair in dict)
                {
                    // Keys are numbers as text, such as "3", not member names.
                    strKeyDict.Add(keyValuePair.Key.ToString(), keyValuePair.Value);
                }
                _dictStrKey.Add(enumType, strKeyDict);
                // The cached dictionary itself is returned, so any change a caller makes to it is
                // seen by every later caller.
                return strKeyDict;
            }
        }
        public static string GetEnumItemDescription(object value)
        {
            // Needs a boxed enum value; Convert.ToInt64 gives its underlying number.
            Dictionary<long, EnumItem> dict = GetEnumItemsDict(value.GetType());
            long key = Convert.ToInt64(value);
            // This throws KeyNotFoundException for a value that has no entry. That includes
            // undescribed members of an enum in which other members carry descriptions, because
            // those are left out of the table.
            return dict[key].Description;
        }

        public static T GetEnumItemValue<T>(string description)
        {
            // A blank description returns default(T), which for an enum is the value 0.
            if (string.IsNullOrWhiteSpace(description))
            {
                return default(T);
            }
            Dictionary<long, EnumItem> dict = GetEnumItemsDict(typeof(T));
            foreach (KeyValuePair<long, EnumItem> keyValuePair in dict)
            {
                // The match is exact and case-sensitive. For example, with [Description("Open")] A
                // = 1, "Open" gives A and "open" falls through.
                if (keyValuePair.Value.Description == description)
                {
                    return (T)Enum.ToObject(typeof(T), keyValuePair.Value.Value);
                }
            }
            // If nothing matches, the result is the number 0 cast to T, even when no member has
            // that value.
            return (T)Enum.ToObject(typeof(T), 0);
        }

        public static List<LongStringPair> GetEnumItemsKeyDescriptionList(Type enumType)
        {
            Dictionary<long, EnumItem> dict = GetEnumItemsDict(enumType);
            return dict.Select(x => new LongStringPair()
            {
                Key = x.Key,
                Value = x.Value.Description
            }).ToList();
        }

        static Dictionary<long, EnumItem> GetEnumItemsDict(Type enumType)
        {
            Dictionary<long, EnumItem> dictResult;
            lock (_dict)
            {
                if (_dict.ContainsKey(enumType))
                {
                    return _dict[enumType];
                }
                // The public static fields of an enum type are exactly its members, so each field
                // here is one member.
                FieldInfo[] fields = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);
                Dictionary<long, EnumItem> dictNoDescription = new Dictionary<long, EnumItem>();
                Dictionary<long, EnumItem> dictDescription = new Dictionary<long, EnumItem>();
                foreach (FieldInfo fieldInfo in fields)
                {
                    // EnumMemberDes is checked first, so it wins over a DescriptionAttribute on
                    // the same field; a field with neither uses its own name as the description.
                    object[] attributes = fieldInfo.GetCustomAttributes(typeof(EnumMemberDes), false);
                    if (attributes.Length > 0)
                    {
                        EnumMemberDes des = attributes[0] as EnumMemberDes;
                        if (des != null)
                        {
                            EnumItem item = new EnumItem()
                            {
                                Value = Convert.ToInt64(fieldInfo.GetValue(null)),
                                Name = fieldInfo.Name,
                                Description = des.Description
                            };
                            // Two members with the same number make Add throw ArgumentException
                            // inside the lock, and nothing is cached, so every call for that type
                            // throws again.
                            dictDescription.Add(item.Value, item);
                            dictNoDescription.Add(item.Value, item);
                            continue;
                        }
                    }

                    attributes = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes.Length > 0)
                    {
                        DescriptionAttribute des = attributes[0] as DescriptionAttribute;
                        if (des != null)
                        {
                            EnumItem item = new EnumItem()
                            {
                                Value = Convert.ToInt64(fieldInfo.GetValue(null)),
                                Name = fieldInfo.Name,
                                Description = des.Description
                            };
                            dictDescription.Add(item.Value, item);
                            dictNoDescription.Add(item.Value, item);
                            continue;
                        }
                    }

                    EnumItem itemTemp = new EnumItem()
                    {
                        Value = Convert.ToInt64(fieldInfo.GetValue(null)),
                        Name = fieldInfo.Name,
                        Description = fieldInfo.Name
                    };
                    dictNoDescription.Add(itemTemp.Value, itemTemp);
                }
                // If any member has a description, only described members are kept. For example,
                // {A = 1 [Description("Alpha")], B = 2} gives just {1: "Alpha"}, while {A, B} with
                // no attributes gives {0: "A", 1: "B"}.
                if (dictDescription.Count > 0)
                {
                    dictResult = dictDescription;
                }
                else
                {
                    dictResult = dictNoDescription;
                }
                _dict.Add(enumType, dictResult);
            }
            return dictResult;
        }
    }
   
}
