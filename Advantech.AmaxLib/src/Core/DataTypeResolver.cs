/*
 * Fills a caller-owned map from type name to TypeInfo using the data types in an EtherCAT device
 * description, so other code can look types up by name. A device without a profile only guarantees
 * a one-bit BOOL entry. Otherwise the dictionary in the first profile is walked, and each data
 * type becomes a basic, sub-item or enum TypeInfo. The map is only added to, never cleared.
 * Because Dictionary.Add rejects duplicate keys, a type name that is already present makes the
 * call throw.
 */
using EthercatTool.EtherCAT.ESI;
using System;
using System.Collections.Generic;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// Analysis the xml to get the data type.
    /// </summary>
    static class DataTypeResolver
    {
        /// <summary>
        /// Refresh the data type base on TypeMap.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="typeMap">The type map.</param>
        internal static void ReflashAmaxDataTypeMap(EtherCATInfoDescriptionsDevice device, Dictionary<string, TypeInfo> typeMap)
        {

            // With no profile, the only entry needed is BOOL with BitSize 1. The ContainsKey check
            // lets several profile-less devices share one map without a duplicate-key exception.
            if (device.Profile == null)
            {
                string TypeName = "BOOL";
                if (!typeMap.ContainsKey(TypeName))
                {
                    TypeInfo typeInfo = new TypeInfo();
                    typeInfo.BitSize = 1;
                    typeInfo.Name = TypeName;
                    typeMap.Add(TypeName, typeInfo);
                }
                return;
            }
            // An empty Profile array adds nothing, not even BOOL. When there are several profiles,
            // only the first is read.
            if (device.Profile.Length > 0)
            {
                // The cast throws InvalidCastException if the profile item is some other type. A
                // null item returns with the map unchanged.
                DictionaryType objectDic = (DictionaryType)device.Profile[0].Item;
                if (objectDic == null)
                {
                    return;
                }
                foreach (DataTypeType typeItem in objectDic.DataTypes)
                {
                    // Each type starts as a BasicType that carries only its name and bit size. The
                    // branches below change its class when it has child items.
                    TypeInfo typeInfo = new TypeInfo();
                    typeInfo.BitSize = typeItem.BitSize;
                    typeInfo.Name = typeItem.Name;
                    typeInfo.TypeClass = TypeInfoClass.BasicType;

                    if (typeItem.Items != null)
                    {
                        // The kind of the first item decides how all items are read, because the
                        // foreach below casts every item to that same type. A list mixing
                        // sub-items and enum entries would throw InvalidCastException.
                        if (typeItem.Items[0] is SubItemType)
                        {
                            typeInfo.SubItems = new Dictionary<string, TypeSubItemEntry>();
                            typeInfo.TypeClass = TypeInfoClass.SubItemType;
                            foreach (SubItemType subItem in typeItem.Items)
                            {
                                TypeSubItemEntry momEntry = new TypeSubItemEntry();
                                momEntry.BitSize = subItem.BitSize;
                                momEntry.BitOffs = subItem.BitOffs;
                                // Only "rw" counts as writable; a missing Flags or Access counts as read-only.
                                momEntry.Access = subItem.Flags?.Access?.Value == "rw" ? true : false;

                                momEntry.Name = subItem.Name;
                                momEntry.Type = subItem.Type;
                                // When SubIdx is absent, SubIndex keeps its default value.
                                if (subItem.SubIdx != null)
                                    momEntry.SubIndex = AmaxHelper.HexStringToUint(subItem.SubIdx);
                                // Sub-items are keyed by name, so two sub-items with the same name
                                // make Add throw.
                                typeInfo.SubItems.Add(momEntry.Name, momEntry);
                            }
                        }
                        else if (typeItem.Items[0] is EnumInfoType)
                        {
                            // Enum types keep the description's BaseType as BasicType, alongside
                            // the name-to-value table built below.
                            typeInfo.BasicType = typeItem.BaseType;
                            typeInfo.Enums = new Dictionary<string, TypeEnumEntry>();
                            typeInfo.TypeClass = TypeInfoClass.EnumType;
                            foreach (EnumInfoType enuminfo in typeItem.Items)
                            {
                                TypeEnumEntry enumItemEntry = new TypeEnumEntry();
                                // Entries without any text are skipped. Only the first text
                                // element names an entry, and those names must be unique within
                                // the type, or Add throws.
                                if (enuminfo.Text.Length > 0)
                                {

                                    enumItemEntry.EnumName = enuminfo.Text[0].Value;
                                    enumItemEntry.EnumValue = Convert.ToInt32(enuminfo.Enum);
                                    typeInfo.Enums.Add(enumItemEntry.EnumName, enumItemEntry);
                                }
                            }
                        }
                    }
                    // Types are keyed by their description name. A name already in the map, from
                    // an earlier call or a repeated type, makes Add throw ArgumentException.
                    typeMap.Add(typeItem.Name, typeInfo);
                }
            }
        }
    }
}
