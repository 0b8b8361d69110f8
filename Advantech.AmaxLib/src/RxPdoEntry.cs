/*
 * One PDO description with index, name, type, bit size, SmIndex and flags. Entries maps string
 * keys to RxSubEntries and is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Advantech.AmaxLib
{
    public struct RxPdoEntry
    {
        public UInt32 Index;
        public string Name;
        public string Type;
        public UInt32 BitSize;
        public bool Fixed;
        public UInt32 SmIndex;
        public bool Suggested;
        public bool Mandatory;
        public Dictionary<string, RxSubEntries> Entries;
    }
}
