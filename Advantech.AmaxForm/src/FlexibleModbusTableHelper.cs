using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Modules.Interfaces;
using System;
using System.Collections.Generic;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Holds only static members and no fields, so nothing is shared between calls. The caller owns
    /// the List&lt;FmCatalog&gt; that every builder appends to, and the caller decides the order
    /// and any duplicates.
    /// </summary>
    public class FlexibleModbusTableHelper
    {
        #region Key&Value Catalog & function

        /// <summary>
        /// Creates a new AI function of the given width whose auxiliaryKeyList holds BurnOut,
        /// OverRange and UnderRange in that order, with BurnOut as its primary key. Both
        /// RegAddAiStatusCatalog (width taken from alignment) and CoilAddAiStatusCatalog (always
        /// eight-bit) use it, so a change here alters both catalogs. The out parameter receives a
        /// fresh object on every call, so callers can reuse one local variable once the previous
        /// result is in a list.
        /// </summary>
        private static void AddAiBurnoutFunction(out FmFunction function, FunctionType funcType)
        {
            // FunctionBitMap.AI tags the module kind this function belongs to. The auxiliary keys
            // added next list the member keys of this grouped function.
            function = new FmFunction("BurnOut", funcType, FunctionBitMap.AI);
            function.auxiliaryKeyList.Add("BurnOut");
            function.auxiliaryKeyList.Add("OverRange");
            function.auxiliaryKeyList.Add("UnderRange");

            FmKey pdoKey = new FmKey();
            pdoKey = new FmKey();
            // alaisName is the display text and keyName the identifier string. Here the primary
            // key matches the first auxiliary entry.
            pdoKey.alaisName = "BurnOut Status";
            pdoKey.keyName = "BurnOut";
            function.key = pdoKey;
        }

        /// <summary>
        /// Appends the AI Status catalog for register mapping: Raw and Scale as single-key
        /// functions, then the burnout group whose width depends on alignment. The three functions
        /// sit in functionList in the order they are added here.
        /// </summary>
        public static void RegAddAiStatusCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog fromCatalog = new FmCatalog("AI Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;
            FmKey fromCatalogKey;

            // Raw and Scale are single-key entries, so their type is SingleKey whatever the
            // alignment.
            fromCatalogFunction = new FmFunction("Raw", FunctionType.SingleKey, FunctionBitMap.AI);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Raw Data";
            fromCatalogKey.keyName = "Raw";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Scale", FunctionType.SingleKey, FunctionBitMap.AI);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Scale Data";
            fromCatalogKey.keyName = "Scale";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            // Only FlexAlignment.Byte_Align selects EightBitAlignedKey; every other alignment
            // value keeps the sixteen-bit default. For example, Byte_Align gives the burnout group
            // an eight-bit type, and anything else gives it a sixteen-bit type.
            var coefficient = FunctionType.SixteenBitAlignedKey;
            if(alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }
            // Reusing fromCatalogFunction is harmless because Raw and Scale are already in
            // functionList; the out call only rebinds the local to a new object.
            AddAiBurnoutFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);

            // The catalog is appended only after all its functions are added.
            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Coil counterpart of the AI Status catalog. It carries only the burnout group, fixed to
        /// EightBitAlignedKey, with no Raw or Scale entries, so it takes no alignment argument. Its
        /// catalog name equals the Reg one, so a list holding both makes GetCatalogByName return
        /// whichever was appended first.
        /// </summary>
        public static void CoilAddAiStatusCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("AI Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;

            AddAiBurnoutFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Appends an AO Control catalog with one single-key Raw function. It needs no alignment
        /// because it has no grouped function.
        /// </summary>
        public static void RegAddAoControlCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("AO Control", CatalogType.catalogControl);
            FmFunction fromCatalogFunction;
            FmKey fromCatalogKey;

            // The function and key are both named Raw and tagged AO, which distinguishes this
            // entry from the AI Status Raw function of the same name.
            fromCatalogFunction = new FmFunction("Raw", FunctionType.SingleKey, FunctionBitMap.AO);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Raw Data";
            fromCatalogKey.keyName = "Raw";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Builds the AO burnout group with a single auxiliary key, unlike the three-key AI
        /// version. The function and primary key names match the AI helper, and only
        /// FunctionBitMap.AO tells the two apart.
        /// </summary>
        private static void AddAoBurnoutFunction(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("BurnOut", funcType, FunctionBitMap.AO);
            function.auxiliaryKeyList.Add("BurnOut");

            FmKey pdoKey = new FmKey();
            pdoKey = new FmKey();
            pdoKey.alaisName = "BurnOut Status";
            pdoKey.keyName = "BurnOut";
            function.key = pdoKey;
        }

        /// <summary>
        /// Builds an AO group function whose only auxiliary key and primary key are both
        /// EnOutputCurrentUnder4mA. The Reg and Coil AO Status catalogs both use it.
        /// </summary>
        private static void AddAoEnOutputCurrentUnder4mA(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("EnOutputCurrentUnder4mA", funcType, FunctionBitMap.AO);
            function.auxiliaryKeyList.Add("EnOutputCurrentUnder4mA");

            FmKey pdoKey = new FmKey();
            pdoKey = new FmKey();
            pdoKey.alaisName = "Output Current Under 4mA Enabled";
            pdoKey.keyName = "EnOutputCurrentUnder4mA";
            function.key = pdoKey;
        }

        /// <summary>
        /// Appends the AO Status catalog: a Raw function whose key name is ReadBack, followed by
        /// the burnout and under-4mA groups, both taking their width from alignment.
        /// </summary>
        public static void RegAddAoStatusCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog fromCatalog = new FmCatalog("AO Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;
            FmKey fromCatalogKey;

            // The function is named Raw but its key is ReadBack, so lookups by function name use
            // Raw while key-based ones use ReadBack; this differs from the AO Control catalog's
            // Raw key.
            fromCatalogFunction = new FmFunction("Raw", FunctionType.SingleKey, FunctionBitMap.AO);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Raw Data";
            fromCatalogKey.keyName = "ReadBack";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }
            AddAoBurnoutFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);

            // Recomputed from the same alignment, so both groups get the same width; editing only
            // one of these two blocks would let them differ.
            coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }
            AddAoEnOutputCurrentUnder4mA(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Appends the Module Config catalog, with the catalog and each of its four functions
        /// marked unselected. It mixes bit maps: Locate Module is tagged General and takes its
        /// width from alignment, the sampling-rate entry is tagged AI, and the two filter entries
        /// are tagged DI, all three single-key.
        /// </summary>
        public static void RegAddModuleConfigCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog catalog = new FmCatalog("Module Config", CatalogType.catalogConfig);
            FmFunction function;
            FmKey key;
            // Config catalogs set isSelected to false explicitly, while status and control
            // catalogs leave it at whatever the FmCatalog constructor sets.
            catalog.isSelected = false;

            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }
            // Locate Module is the only grouped function in this catalog and the only one tagged
            // General.
            function = new FmFunction("Locate Module", coefficient, FunctionBitMap.General);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("LocateModule");

            key = new FmKey();
            key.alaisName = "Locate Module";
            key.keyName = "LocateModule";
            function.key = key;
            catalog.functionList.Add(function);

            // The remaining entries are single-key regardless of alignment; only the grouped
            // Locate Module function depends on it.
            function = new FmFunction("AI Sampling Rate", FunctionType.SingleKey, FunctionBitMap.AI);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "AI Sampling Rate";
            key.keyName = "AI_SamplingRate";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("DI Enable Filter", FunctionType.SingleKey, FunctionBitMap.DI);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "DI Enable Filter";
            key.keyName = "DI_EnFilter";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("DI Filter Time", FunctionType.SingleKey, FunctionBitMap.DI);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "DI Filter Time";
            key.keyName = "DI_FilterTime";
            function.key = key;
            catalog.functionList.Add(function);

            keyViewCatalogList.Add(catalog);
        }

        /// <summary>
        /// Appends the AI Config catalog: an aligned group named BurnOut, then two single-key
        /// entries for input range and burnout value. The function name BurnOut also appears in AI
        /// Status, so GetFunctionByName must be given the function list of the intended catalog.
        /// </summary>
        public static void RegAddAiConfigCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog catalog = new FmCatalog("AI Config", CatalogType.catalogConfig);
            FmFunction function;
            FmKey key;
            catalog.isSelected = false;

            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }
            // The primary key EnBurnOut differs from the single auxiliary entry BurnOut. In the
            // status-side burnout groups those two names match.
            function = new FmFunction("BurnOut", coefficient, FunctionBitMap.AI);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("BurnOut");

            key = new FmKey();
            key.alaisName = "Enable BurnOut";
            key.keyName = "EnBurnOut";
            function.key = key;
            catalog.functionList.Add(function);

            // Key name Range is also used by the AO Config catalog; the two are told apart only by
            // bit map and catalog.
            function = new FmFunction("Input Range Type", FunctionType.SingleKey, FunctionBitMap.AI);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Input Range Type";
            key.keyName = "Range";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Burnout Value", FunctionType.SingleKey, FunctionBitMap.AI);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Burnout Value";
            key.keyName = "BurnOutValue";
            function.key = key;
            catalog.functionList.Add(function);

            keyViewCatalogList.Add(catalog);
        }

        /// <summary>
        /// Appends the DO Config catalog. Both of its functions, including Safe State Value, use
        /// the alignment-dependent width, whereas the AO Config catalog keeps its Safe State Value
        /// as a single-key entry.
        /// </summary>
        public static void RegAddDoConfigCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog catalog = new FmCatalog("DO Config", CatalogType.catalogConfig);
            FmFunction function;
            FmKey key;
            catalog.isSelected = false;

            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }

            // The coefficient is computed once above and shared by both DO functions.
            function = new FmFunction("Safe State", coefficient, FunctionBitMap.DO);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("SafeState");

            key = new FmKey();
            key.alaisName = "Enable Safe State";
            key.keyName = "EnSafeState";
            function.key = key;
            catalog.functionList.Add(function);

            // Safe State Value is a grouped DO function here, with SafeStateValue as both its
            // auxiliary and its primary key.
            function = new FmFunction("Safe State Value", coefficient, FunctionBitMap.DO);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("SafeStateValue");

            key = new FmKey();
            key.alaisName = "Safe State Value";
            key.keyName = "SafeStateValue";
            function.key = key;
            catalog.functionList.Add(function);

            keyViewCatalogList.Add(catalog);
        }

        /// <summary>
        /// Appends the Counter Config catalog of eighteen single-key CNT functions, all unselected
        /// and independent of alignment, kept in the order they are added. Function names are
        /// display forms that often differ from the key names; for example, Z Input Polarity maps
        /// to Z_Pulse_Active_Polarity, so lookups by function name must use the display form.
        /// </summary>
        public static void RegAddCounterConfigCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog catalog = new FmCatalog("Counter Config", CatalogType.catalogConfig);
            FmFunction function;
            FmKey key;
            catalog.isSelected = false;

            function = new FmFunction("Mode Select", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Mode Select";
            key.keyName = "Mode_Select";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Enable Z Pulse Reset", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Enable Z Pulse Reset";
            key.keyName = "Enable_Z_Pulse_Reset";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Z Input Polarity", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Z Input Polarity";
            key.keyName = "Z_Pulse_Active_Polarity";
            function.key = key;
            catalog.functionList.Add(function);

            // The function name capitalises And while the alias uses and. GetFunctionByName
            // compares with ==, which is case-sensitive, so the name must be given exactly as
            // written here.
            function = new FmFunction("Z And Gate Pin Active Polarity", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Z and Gate Pin Active Polarity";
            key.keyName = "Z_And_Gate_Active_Polarity";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Frequency Measure Input Select", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Frequency Measure Input Select";
            key.keyName = "Frequency_Measure_Input_Select";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Activates Reversion Of Rotation", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Activates Reversion Of Rotation";
            key.keyName = "Reversion_Of_Rotation";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Compare Source Select", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Compare Source Select";
            key.keyName = "Position_Compare_Source_Select";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Compare Latch Polarity", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Compare Latch Polarity";
            key.keyName = "Position_Compare_Latch_Polarity";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Compare Output Polarity", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Compare Output Polarity";
            key.keyName = "Position_Compare_Output_Polarity";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Compare Output Positive Width", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Compare Output Positive Width";
            key.keyName = "Position_Compare_Output_Width";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Pulse Train Positive Width", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Pulse Train Positive Width";
            key.keyName = "Pulse_Train_Pos_Width";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Pulse Train Negative Width", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Pulse Train Negative Width";
            key.keyName = "Pulse_Train_Neg_Width";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Pulse Train Number", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Pulse Train Number";
            key.keyName = "Pulse_Train_Number";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Enable External Pulse Reset", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Enable External Pulse Reset";
            key.keyName = "Enable_External_Reset";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("External Input Polarity", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "External Input Polarity";
            key.keyName = "External_Latch_Active_Polarity";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Enable Reload Counter", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Enable Reload Counter";
            key.keyName = "Enable_Register_Reload";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Reload Counter Value", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Reload Counter Value";
            key.keyName = "Reload_Counter_Values";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Input Filter Time", FunctionType.SingleKey, FunctionBitMap.CNT);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Input Filter Time";
            key.keyName = "Input_Filter_Time";
            function.key = key;
            catalog.functionList.Add(function);

            keyViewCatalogList.Add(catalog);
        }

        /// <summary>
        /// Appends the AO Config catalog: three aligned groups for slew rate, safe state and
        /// startup state, followed by five single-key range and value entries. Each group pairs an
        /// Enable... primary key with one auxiliary key. All eight functions and the catalog start
        /// unselected.
        /// </summary>
        public static void RegAddAoConfigCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog catalog = new FmCatalog("AO Config", CatalogType.catalogConfig);
            FmFunction function;
            FmKey key;
            catalog.isSelected = false;

            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }

            // The auxiliary key SlewRate is also the key name of the later Slew Rate Setting
            // function, while this group's primary key is EnSlewRate.
            function = new FmFunction("Slew Rate", coefficient, FunctionBitMap.AO);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("SlewRate");

            key = new FmKey();
            key.alaisName = "Enable Slew Rate";
            key.keyName = "EnSlewRate";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Safe State", coefficient, FunctionBitMap.AO);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("SafeState");

            key = new FmKey();
            key.alaisName = "Enable Safe State";
            key.keyName = "EnSafeState";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Startup State", coefficient, FunctionBitMap.AO);
            function.isSelected = false;
            function.auxiliaryKeyList.Add("StartupState");

            key = new FmKey();
            key.alaisName = "Enable Startup State";
            key.keyName = "EnStartupState";
            function.key = key;
            catalog.functionList.Add(function);

            // From here on each entry is single-key and ignores alignment.
            function = new FmFunction("Output Range Type", FunctionType.SingleKey, FunctionBitMap.AO);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Output Range Type";
            key.keyName = "Range";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Slew Rate Setting", FunctionType.SingleKey, FunctionBitMap.AO);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Slew Rate Setting";
            key.keyName = "SlewRate";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Safe State Value", FunctionType.SingleKey, FunctionBitMap.AO);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Safe State Value";
            key.keyName = "SafeStateValue";
            function.key = key;
            catalog.functionList.Add(function);

            function = new FmFunction("Startup State Value", FunctionType.SingleKey, FunctionBitMap.AO);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Startup State Value";
            key.keyName = "StartupStateValue";
            function.key = key;
            catalog.functionList.Add(function);

            // This function's name and key differ from the EnOutputCurrentUnder4mA group used by
            // the AO Status catalogs, so the two are separate entries.
            function = new FmFunction("Output current under 4mA", FunctionType.SingleKey, FunctionBitMap.AO);
            function.isSelected = false;
            key = new FmKey();
            key.alaisName = "Output current under 4mA";
            key.keyName = "OutputCurrentUnder4mA";
            function.key = key;
            catalog.functionList.Add(function);

            keyViewCatalogList.Add(catalog);
        }

        /// <summary>
        /// Coil counterpart of AO Status: both groups are fixed to EightBitAlignedKey, and the
        /// ReadBack Raw entry is left out.
        /// </summary>
        public static void CoilAddAoStatusCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("AO Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;

            AddAoBurnoutFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            AddAoEnOutputCurrentUnder4mA(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Builds the single-key DI Value function. Its key name DI{0} contains a .NET
        /// composite-format placeholder, so string.Format("DI{0}", 3) would give DI3; if the key is
        /// used unformatted, the braces stay part of the name.
        /// </summary>
        private static void AddDiValueFunction(out FmFunction function)
        {
            function = new FmFunction("Value", FunctionType.SingleKey, FunctionBitMap.DI);

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "DI Value";
            pdoKey.keyName = "DI{0}";
            function.key = pdoKey;
        }

        /// <summary>
        /// Appends a DI Status catalog holding only the DI Value function. The catalog has the same
        /// content as the one CoilAddDiStatusCatalog builds.
        /// </summary>
        public static void RegAddDiStatusCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("DI Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;

            AddDiValueFunction(out fromCatalogFunction);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// The Coil entry point builds the same DI Status catalog as RegAddDiStatusCatalog.
        /// </summary>
        public static void CoilAddDiStatusCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("DI Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;

            AddDiValueFunction(out fromCatalogFunction);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Builds the single-key DO Value function. Its key DO{0} carries the same composite-format
        /// placeholder as the DI helper.
        /// </summary>
        private static void AddDoValueFunction(out FmFunction function)
        {
            function = new FmFunction("Value", FunctionType.SingleKey, FunctionBitMap.DO);

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "DO Value";
            pdoKey.keyName = "DO{0}";
            function.key = pdoKey;
        }

        /// <summary>
        /// Appends a DO Control catalog holding only the DO Value function.
        /// </summary>
        public static void RegAddDoControlCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("DO Control", CatalogType.catalogControl);
            FmFunction fromCatalogFunction;

            AddDoValueFunction(out fromCatalogFunction);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// The Coil entry point builds the same DO Control catalog as RegAddDoControlCatalog.
        /// </summary>
        public static void CoilAddDoControlCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("DO Control", CatalogType.catalogControl);
            FmFunction fromCatalogFunction;

            AddDoValueFunction(out fromCatalogFunction);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Builds the Counter setting group with auxiliary keys Set_Counter, Enable_Latch_Z and
        /// Enable_Latch_External in that order. Set_Counter, the first of these, is the primary
        /// key.
        /// </summary>
        private static void AddCounterSettingFunction(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Counter setting", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Set_Counter");
            function.auxiliaryKeyList.Add("Enable_Latch_Z");
            function.auxiliaryKeyList.Add("Enable_Latch_External");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Counter setting";
            pdoKey.keyName = "Set_Counter";
            function.key = pdoKey;
        }

        /// <summary>
        /// V2 variant with four auxiliary keys in a different order, with the external latch split
        /// into rising and falling entries. The primary key is still Set_Counter, now third in the
        /// list, so here the primary key and the first list entry no longer coincide.
        /// </summary>
        private static void AddCounterSettingV2Function(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Counter setting V2", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Enable_Latch_Z");
            function.auxiliaryKeyList.Add("Enable_Latch_External_Rising");
            function.auxiliaryKeyList.Add("Set_Counter");
            function.auxiliaryKeyList.Add("Enable_Latch_External_Falling");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Counter setting V2";
            pdoKey.keyName = "Set_Counter";
            function.key = pdoKey;
        }

        /// <summary>
        /// Builds the compare group, whose primary key Enable_Reset_Latch_Value is the last of its
        /// four auxiliary keys.
        /// </summary>
        private static void AddCounterCompareSettingFunction(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Counter Compare setting", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Set_Position_Compare_Offset");
            function.auxiliaryKeyList.Add("Set_Position_Compare_Direction");
            function.auxiliaryKeyList.Add("Enable_Position_Compare");
            function.auxiliaryKeyList.Add("Enable_Reset_Latch_Value");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Counter Compare setting";
            pdoKey.keyName = "Enable_Reset_Latch_Value";
            function.key = pdoKey;
        }
    
        /// <summary>
        /// Appends the Counter Control catalog: three grouped functions sharing one
        /// alignment-dependent width, then a single-key Counter Value. The functions sit in the
        /// order settings, settings V2, compare settings, value.
        /// </summary>
        public static void RegAddCounterControlCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            FmCatalog fromCatalog = new FmCatalog("Counter Control", CatalogType.catalogControl);
            FmFunction fromCatalogFunction;
           
            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }
        
            // Each helper call rebinds the local to a new function, and the previous one is
            // already in the list.
            AddCounterSettingFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);
          
            AddCounterSettingV2Function(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);
      
            FmKey fromCatalogKey;
            AddCounterCompareSettingFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);

            // Counter Value here uses key Set_Counter_Value, whereas the status catalog's function
            // of the same name uses Counter_Value.
            fromCatalogFunction = new FmFunction("Counter Value", FunctionType.SingleKey, FunctionBitMap.CNT);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Counter Value";
            fromCatalogKey.keyName = "Set_Counter_Value";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Coil counterpart: the same three groups fixed to EightBitAlignedKey, without the Counter
        /// Value entry.
        /// </summary>
        public static void CoilAddCounterControlCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("Counter Control", CatalogType.catalogControl);
            FmFunction fromCatalogFunction;

            AddCounterSettingFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            AddCounterSettingV2Function(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            AddCounterCompareSettingFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Builds the Counter State group of five auxiliary keys. Set_Counter_Done is both the
        /// primary key and the first entry.
        /// </summary>
        private static void AddCounterStateFunction(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Counter State", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Set_Counter_Done");
            function.auxiliaryKeyList.Add("Latch_Z_Valid");
            function.auxiliaryKeyList.Add("Latch_External_Valid");
            function.auxiliaryKeyList.Add("Over_Flow");
            function.auxiliaryKeyList.Add("Under_Flow");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Counter State";
            pdoKey.keyName = "Set_Counter_Done";
            function.key = pdoKey;
        }

        /// <summary>
        /// V2 state group with thirteen auxiliary keys in the order added. It includes a Reserve_0
        /// entry that holds a place in the list like any other key. The primary key
        /// Set_Counter_Done is third in the list.
        /// </summary>
        private static void AddCounterStateV2Function(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Counter State V2", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Latch_Z_Valid");
            function.auxiliaryKeyList.Add("Latch_External_Valid");
            function.auxiliaryKeyList.Add("Set_Counter_Done");
            function.auxiliaryKeyList.Add("Under_Flow");
            function.auxiliaryKeyList.Add("Over_Flow");
            function.auxiliaryKeyList.Add("Set_Position_Compare_Offset_Done");
            function.auxiliaryKeyList.Add("Enable_Position_Compare_Done");
            function.auxiliaryKeyList.Add("Reset_Latch_Value_Valid");
            function.auxiliaryKeyList.Add("Status_of_Input_A");
            function.auxiliaryKeyList.Add("Status_of_Input_B");
            function.auxiliaryKeyList.Add("Status_of_Input_Z");
            function.auxiliaryKeyList.Add("Reserve_0");
            function.auxiliaryKeyList.Add("Status_of_External_Latch");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Counter State V2";
            pdoKey.keyName = "Set_Counter_Done";
            function.key = pdoKey;
        }

        /// <summary>
        /// Encoder pin group of four auxiliary keys. The last entry and the primary key are spelled
        /// Status_of_external_Latch with a lower-case e, while the V2 helper uses
        /// Status_of_External_Latch; under C# string equality these are distinct names.
        /// </summary>
        private static void AddCounterEncoderPinStateFunction(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Encoder Pin State", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Status_of_Input_A");
            function.auxiliaryKeyList.Add("Status_of_Input_B");
            function.auxiliaryKeyList.Add("Status_of_Input_Z");
            function.auxiliaryKeyList.Add("Status_of_external_Latch");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Encoder Pin State";
            pdoKey.keyName = "Status_of_external_Latch";
            function.key = pdoKey;
        }

        /// <summary>
        /// V2 encoder pin group with five auxiliary keys, where Reserve_0 sits before the external
        /// latch entry and the primary key is the last entry.
        /// </summary>
        private static void AddCounterEncoderPinStateV2Function(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Encoder Pin State V2", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Status_of_Input_A");
            function.auxiliaryKeyList.Add("Status_of_Input_B");
            function.auxiliaryKeyList.Add("Status_of_Input_Z");
            function.auxiliaryKeyList.Add("Reserve_0");
            function.auxiliaryKeyList.Add("Status_of_External_Latch");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Encoder Pin State V2";
            pdoKey.keyName = "Status_of_External_Latch";
            function.key = pdoKey;
        }

        /// <summary>
        /// Builds a group with a single auxiliary key that also serves as its primary key.
        /// </summary>
        private static void AddCounterPulseTrainOutputStateFunction(out FmFunction function, FunctionType funcType)
        {
            function = new FmFunction("Pulse Train Output State", funcType, FunctionBitMap.CNT);
            function.auxiliaryKeyList.Add("Enable_Pulse_Train_Output_Done");

            FmKey pdoKey = new FmKey();
            pdoKey.alaisName = "Pulse Train Output State";
            pdoKey.keyName = "Enable_Pulse_Train_Output_Done";
            function.key = pdoKey;
        }

        /// <summary>
        /// Appends the Counter Status catalog: four grouped functions sharing the
        /// alignment-dependent width, followed by three single-key values for counter, latch and
        /// frequency. The four groups are state, state V2, encoder pin state and pulse train output
        /// state. The width is computed before the catalog is created, but only the grouped
        /// functions use it.
        /// </summary>
        public static void RegAddCounterStatusCatalog(List<FmCatalog> keyViewCatalogList, FlexAlignment alignment)
        {
            var coefficient = FunctionType.SixteenBitAlignedKey;
            if (alignment == FlexAlignment.Byte_Align)
            {
                coefficient = FunctionType.EightBitAlignedKey;
            }

            FmCatalog fromCatalog = new FmCatalog("Counter Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;
            AddCounterStateFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);
            AddCounterStateV2Function(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);
            AddCounterEncoderPinStateFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);
            AddCounterPulseTrainOutputStateFunction(out fromCatalogFunction, coefficient);
            fromCatalog.functionList.Add(fromCatalogFunction);

            FmKey fromCatalogKey;
            fromCatalogFunction = new FmFunction("Counter Value", FunctionType.SingleKey, FunctionBitMap.CNT);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Counter Value";
            fromCatalogKey.keyName = "Counter_Value";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Latch Value", FunctionType.SingleKey, FunctionBitMap.CNT);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Latch Value";
            fromCatalogKey.keyName = "Latch_Value";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Frequency Value", FunctionType.SingleKey, FunctionBitMap.CNT);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Frequency Value";
            fromCatalogKey.keyName = "Frequency_Value";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Coil counterpart with the same four groups fixed to EightBitAlignedKey and no counter,
        /// latch or frequency values.
        /// </summary>
        public static void CoilAddCounterStatusCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("Counter Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;
            AddCounterStateFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);
            AddCounterStateV2Function(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);
            AddCounterEncoderPinStateFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);
            AddCounterPulseTrainOutputStateFunction(out fromCatalogFunction, FunctionType.EightBitAlignedKey);
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Appends the System Status catalog, with every function tagged FunctionBitMap.Power. The
        /// two power functions use FunctionType.GroupKey rather than an aligned type, so their
        /// layout does not depend on any alignment argument. The remaining six entries are
        /// single-key.
        /// </summary>
        public static void RegAddSystemStatusCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("System Status", CatalogType.catalogStatus);
            FmFunction fromCatalogFunction;
            FmKey fromCatalogKey;

            fromCatalogKey = new FmKey();
            fromCatalogFunction = new FmFunction("Power Warning", FunctionType.GroupKey, FunctionBitMap.Power);
            fromCatalogFunction.auxiliaryKeyList.Add("Over_Voltage_1");
            fromCatalogFunction.auxiliaryKeyList.Add("Under_Voltage_1");
            fromCatalogFunction.auxiliaryKeyList.Add("Over_Voltage_2");
            fromCatalogFunction.auxiliaryKeyList.Add("Under_Voltage_2");
            fromCatalogFunction.auxiliaryKeyList.Add("Over_Current");

            // The primary key is the first auxiliary entry, Over_Voltage_1.
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Power Warning";
            fromCatalogKey.keyName = "Over_Voltage_1";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            // Power State lists the measured quantities; Voltage_1, its first auxiliary entry, is
            // the primary key.
            fromCatalogFunction = new FmFunction("Power State", FunctionType.GroupKey, FunctionBitMap.Power);
            fromCatalogFunction.auxiliaryKeyList.Add("Voltage_1");
            fromCatalogFunction.auxiliaryKeyList.Add("Voltage_2");
            fromCatalogFunction.auxiliaryKeyList.Add("Current");

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Power State";
            fromCatalogKey.keyName = "Voltage_1";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            // ID_Switch uses the same string for function name, alias and key.
            fromCatalogFunction = new FmFunction("ID_Switch", FunctionType.SingleKey, FunctionBitMap.Power);

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "ID_Switch";
            fromCatalogKey.keyName = "ID_Switch";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Current_SubDevice_Count", FunctionType.SingleKey, FunctionBitMap.Power);

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Current SubDevice Count";
            fromCatalogKey.keyName = "Current_SubDevice_Count";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Device ID", FunctionType.SingleKey, FunctionBitMap.Power);

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Device ID";
            fromCatalogKey.keyName = "Device_ID";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Cable Redundancy Status", FunctionType.SingleKey, FunctionBitMap.Power);

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Cable Redundancy Status";
            fromCatalogKey.keyName = "Cable_Redundancy_Status";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Cable Redundancy Linking", FunctionType.SingleKey, FunctionBitMap.Power);

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Cable Redundancy Linking";
            fromCatalogKey.keyName = "Cable_Redundancy_Linking";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            fromCatalogFunction = new FmFunction("Module Error", FunctionType.SingleKey, FunctionBitMap.Power);

            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Module Error";
            fromCatalogKey.keyName = "Module_Error";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }

        /// <summary>
        /// Appends a System Control catalog with one function.
        /// </summary>
        public static void RegAddSystemControlCatalog(List<FmCatalog> keyViewCatalogList)
        {
            FmCatalog fromCatalog = new FmCatalog("System Control", CatalogType.catalogControl);
            FmFunction fromCatalogFunction;
            FmKey fromCatalogKey;

            fromCatalogKey = new FmKey();
            // The single Device Control function is tagged Power like the status entries and has
            // no auxiliary keys.
            fromCatalogFunction = new FmFunction("Device Control", FunctionType.SingleKey, FunctionBitMap.Power);
            fromCatalogKey = new FmKey();
            fromCatalogKey.alaisName = "Device Control";
            fromCatalogKey.keyName = "Device_Control";
            fromCatalogFunction.key = fromCatalogKey;
            fromCatalog.functionList.Add(fromCatalogFunction);

            keyViewCatalogList.Add(fromCatalog);
        }
        #endregion

        #region Useful Tools

        /// <summary>
        /// Linear search that returns the first catalog whose catalogName equals the argument,
        /// using case-sensitive ordinal comparison. On no match, including an empty list, it
        /// returns false and leaves catalog null; a null list throws NullReferenceException in the
        /// foreach. For example, if both RegAddAiStatusCatalog and CoilAddAiStatusCatalog appended
        /// to the list, searching for AI Status yields the one added first.
        /// </summary>
        public static bool GetCatalogByName(string catalogName, ref List<FmCatalog> catalogList, out FmCatalog catalog)
        {
            catalog = null;
            foreach (var c in catalogList)
            {
                if (c.catalogName == catalogName)
                {
                    catalog = c;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same first-match search over functions, returning false with a null result when nothing
        /// matches. Function names repeat across catalogs (Raw, Value, BurnOut, Safe State, Counter
        /// Value), so pass the functionList of the catalog found first rather than a merged list.
        /// </summary>
        public static bool GetFunctionByName(string functionName, ref List<FmFunction> functionList, out FmFunction fmFunction)
        {
            fmFunction = null;
            foreach (var f in functionList)
            {
                if (f.functionName == functionName)
                {
                    fmFunction = f;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects which quantity GetInstantInfo writes. Any value other than InstantDataSize is
        /// treated as an index offset.
        /// </summary>
        public enum InstantInfoType
        {
            InstantDataSize,
            InstantIndexOffset,
        }

        /// <summary>
        /// Finds the module for a catalog by substring match on its name, writes a data size or an
        /// index offset into instantInfo, and returns a channel count. It returns the module's
        /// channel count, or 1 with instantInfo set to 0 when no module is found. Names such as
        /// Module Config or System Status match no test and take that fallback. catalogName must
        /// not be null, because Contains is called on it.
        /// </summary>
        public static UInt32 GetInstantInfo(EcatSystem EcatSystem, int ModuleIdIndex, string catalogName, InstantInfoType type, ref UInt32 instantInfo)
        {
            UInt32 totalPdoCount = 1;
            IAmaxModule amaxModule = null;
            // Contains is case-sensitive and the tests run in order AI, AO, DI, DO, Counter, so
            // the first match wins; a name containing both AI and DO is treated as AI.
            if (catalogName.Contains("AI"))
            {
                amaxModule = EcatSystem.GetModule(ModuleIdIndex, FunctionBitMap.AI);
            }
            else if (catalogName.Contains("AO"))
            {
                amaxModule = EcatSystem.GetModule(ModuleIdIndex, FunctionBitMap.AO);
            }
            else if (catalogName.Contains("DI"))
            {
                amaxModule = EcatSystem.GetModule(ModuleIdIndex, FunctionBitMap.DI);

                // If no DI module is returned for this index, the Power module is tried, so the DI
                // branch can yield a Power module.
                if (amaxModule == null)
                {
                    amaxModule = EcatSystem.GetModule(ModuleIdIndex, FunctionBitMap.Power);
                }
            }
            else if (catalogName.Contains("DO"))
            {
                amaxModule = EcatSystem.GetModule(ModuleIdIndex, FunctionBitMap.DO);
            }
            else if(catalogName.Contains("Counter"))
            {
                amaxModule = EcatSystem.GetModule(ModuleIdIndex, FunctionBitMap.CNT);
            }

            if (amaxModule != null)
            {
                // totalPdoCount takes the module's channel count, replacing the default of 1.
                totalPdoCount = amaxModule.GetChannelCount();

                // Names containing Control use the output data size and offset, while every other
                // name, including Status and Config catalogs, uses input values. For example, DO
                // Control with a module present returns GetChannelCount and, when type is
                // InstantDataSize, writes GetChannelOutputDataSize.
                if (catalogName.Contains("Control"))
                {
                    if (type == InstantInfoType.InstantDataSize)
                    {
                        instantInfo = amaxModule.GetChannelOutputDataSize();
                    }
                    else//Index Offset
                    {
                        instantInfo = amaxModule.GetChannelOutputIndexOffset();
                    }
                }
                else
                {
                    if (type == InstantInfoType.InstantDataSize)
                    {
                        instantInfo = amaxModule.GetChannelInputDataSize();
                    }
                    else//Index Offset
                    {
                        instantInfo = amaxModule.GetChannelInputIndexOffset();
                    }
                }
            }
            else
            {
                totalPdoCount = 1;
                instantInfo = 0;
            }

            return totalPdoCount;
        }

        /// <summary>
        /// Maps a key name to the module's entry name, passing 0 as the second argument. Status
        /// catalogs use input PDO entries, control catalogs use output PDO entries, and any other
        /// catalog type, such as config, uses the config entry table.
        /// </summary>
        public static String GetPdoName(IAmaxModule amaxModule, CatalogType catalogType, String keyName)
        {
            // Starting from keyName means the input is returned unchanged when amaxModule is null.
            String pdoName = keyName;
            if (amaxModule != null)
            {
                if (catalogType == CatalogType.catalogStatus)
                {
                    pdoName = amaxModule.GetInputPdoEntryName(keyName, 0);
                }
                else if (catalogType == CatalogType.catalogControl)
                {
                    pdoName = amaxModule.GetOutputPdoEntryName(keyName, 0);
                }
                else
                {
                    pdoName = amaxModule.GetCfgEntryName(keyName, 0);
                }
            }
            return pdoName;
        }
        #endregion
    }


}
