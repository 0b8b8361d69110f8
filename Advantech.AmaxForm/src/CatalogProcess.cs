/*
 * Static helpers that search and change a list of FmCatalog objects. Each catalog holds a
 * functionList of FmFunction items, and each function holds an entryList. The selection helpers
 * set the isSelected flag on catalogs and their functions, either in bulk or by exact name. The
 * lookup helpers copy start address and data size, or entry names and flexStartAddr values, out to
 * the caller. The by-name helpers compare names with ordinal == and stop at the first match,
 * reporting success through a bool return or a null result.
 */
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    public class CatalogProcess
    {

       /// <summary>
       /// Resets isSelected on every catalog and on every function inside it, so afterwards no node
       /// is selected; an empty list leaves nothing to do.
       /// </summary>
       public static void ClearSelectedNode(List<FmCatalog> deviceViewCatalogList)
        {

            foreach (FmCatalog catalog in deviceViewCatalogList)
            {
                catalog.isSelected = false;
                foreach (FmFunction function in catalog.functionList)
                {
                    function.isSelected = false;
                }
            }
        }
        /// <summary>
        /// Counterpart of ClearSelectedNode: marks every catalog and all of its functions as
        /// selected.
        /// </summary>
        public static void SelectAllNode(List<FmCatalog> deviceViewCatalogList)
        {

            foreach (FmCatalog catalog in deviceViewCatalogList)
            {
                catalog.isSelected = true;
                foreach (FmFunction function in catalog.functionList)
                {
                    function.isSelected = true;
                }
            }
        }

        /// <summary>
        /// Clears only catalogs whose name contains includedCatalogName as an ordinal,
        /// case-sensitive substring, together with their functions; "Axis" would match both "Axis1"
        /// and "MyAxis". An empty string matches every catalog, and a null argument makes Contains
        /// throw ArgumentNullException.
        /// </summary>
        public static void ClearNodeIncludeCatalogName(List<FmCatalog> deviceViewCatalogList, string includedCatalogName)
        {
            foreach (FmCatalog catalog in deviceViewCatalogList)
            {
                if (catalog.catalogName.Contains(includedCatalogName))
                {
                    catalog.isSelected = false;
                    foreach (FmFunction function in catalog.functionList)
                    {
                        function.isSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first catalog whose name equals catalogName exactly, or null when none does,
        /// so callers must check the result for null.
        /// </summary>
        public static FmCatalog GetCatalogByName(List<FmCatalog> deviceViewCatalogList, string catalogName)
        {
            foreach (FmCatalog catalog in deviceViewCatalogList)
            {
                if (catalog.catalogName == catalogName)
                {
                    return catalog;
                    
                }
            }
            return null;
        }


    /// <summary>
    /// Changes only the catalog's own flag and leaves its functions as they are, unlike the bulk
    /// helpers above; returns false when no catalog has that name.
    /// </summary>
    public static bool SetCatalogSelectionState(List<FmCatalog> deviceViewCatalogList, string catalogName, bool selected)
    {
        bool retVal = false;
        foreach (var catalog in deviceViewCatalogList)
        {
            if (catalog.catalogName == catalogName)
            {
                catalog.isSelected = selected;
                retVal = true;
                break;
            }
        }
        return retVal;
    }

    /// <summary>
    /// On success, copies the catalog's starttAddress and totalDataSize into the ref arguments; on
    /// failure those arguments keep the values the caller passed in.
    /// </summary>
    public static bool GetCatalogInfo(List<FmCatalog> deviceViewCatalogList, string catalogName, ref UInt32 addr, ref UInt32 totalSize)
    {
        bool retVal = false;
        foreach (var catalog in deviceViewCatalogList)
        {
            if (catalog.catalogName == catalogName)
            {
                addr = catalog.starttAddress;
                totalSize = catalog.totalDataSize;
                retVal = true;
                break;
            }
        }
        return retVal;
    }
    /// <summary>
    /// Searches each catalog with the given name until one of them contains the function. The inner
    /// break leaves only the function loop, so the retVal check ends the catalog loop as well.
    /// </summary>
    public static bool SetFunctionSelectionState(List<FmCatalog> deviceViewCatalogList, string catalogName, string funcName, bool selected)
    {
        bool retVal = false;
        foreach (var catalog in deviceViewCatalogList)
        {
            if (catalog.catalogName == catalogName)
            {
                foreach (var function in catalog.functionList)
                {
                    if (function.functionName == funcName)
                    {
                        function.isSelected = selected;
                        retVal = true;
                        break;
                    }
                }
            }
            if (retVal)
                break;
        }
        return retVal;
    }
    /// <summary>
    /// Same two-level search as SetFunctionSelectionState; addr and totalSize are written only when
    /// the function is found.
    /// </summary>
    public static bool GetFunctionInfo(List<FmCatalog> deviceViewCatalogList, string catalogName, string funcName, ref UInt32 addr, ref UInt32 totalSize)
    {
        bool retVal = false;
        foreach (var catalog in deviceViewCatalogList)
        {
            if (catalog.catalogName == catalogName)
            {
                foreach (var function in catalog.functionList)
                {
                    if (function.functionName == funcName)
                    {
                        addr = function.starttAddress;
                        totalSize = function.totalDataSize;
                        retVal = true;
                        break;
                    }
                }
            }
            if (retVal)
                break;
        }
        return retVal;
    }
    /// <summary>
    /// Fills two parallel lists in which index i of entryNames belongs with index i of
    /// entryAddresses. Both lists are created before the search, so a failed search hands back
    /// empty lists rather than null. A function that is found but has no entries returns true with
    /// empty lists.
    /// </summary>
    public static bool GetEntriesInfoOfFunction(List<FmCatalog> deviceViewCatalogList, string catalogName, string funcName, out List<string> entryNames, out List<UInt32> entryAddresses)
    {
        bool retVal = false;
        entryNames = new List<string>();
        entryAddresses = new List<UInt32>();
        foreach (var catalog in deviceViewCatalogList)
        {
            if (catalog.catalogName == catalogName)
            {
                foreach (var function in catalog.functionList)
                {
                    if (function.functionName == funcName)
                    {
                        foreach (var entry in function.entryList)
                        {
                            entryNames.Add(entry.deviceName);
                            entryAddresses.Add(entry.flexStartAddr);
                        }
                        retVal = true;
                        break;
                    }
                }
            }
            if (retVal)
                break;
        }
        return retVal;
    }

    }
}
