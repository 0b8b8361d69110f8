/*
 * Creates and caches one module object per function flag for a sub-device. A static table maps
 * each supported flag to a constructor. SetModule builds a module through that table and stores it
 * in this instance's cache. GetModule later reads it back. Before GetModule returns a module for a
 * flag, SetModule must have run for that flag.
 */
using EthercatTool.EtherCAT.ESI;
using System;
using System.Collections.Generic;
using EthercatTool.EtherCAT.ENI;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;

namespace Advantech.AmaxLib
{
    internal class ModuleEsiInfo
    {
        public EtherCATInfoDescriptionsDevice EtherCatDeviceInfoRef;
        public EtherCATInfo EtherCatInfoRef;
        public EtherCATConfigConfigSlave EniSubDeviceCfg;
    }

    internal class ModuleFactory
    {
        private readonly Dictionary<FunctionBitMap, IAmaxModule> _modules = new Dictionary<FunctionBitMap, IAmaxModule>();
        /// <summary>
        /// Holds seven fixed creators shared by all factory instances. The _modules cache above
        /// belongs to each instance.
        /// </summary>
        private static readonly Dictionary<FunctionBitMap, Func<EcatSubDevice, IAmaxModule>> _creators = new Dictionary<FunctionBitMap, Func<EcatSubDevice, IAmaxModule>>
        {
            { FunctionBitMap.AI, slave => new AiModule(slave) },
            { FunctionBitMap.AO, slave => new AoModule(slave) },
            { FunctionBitMap.DI, slave => new DiModule(slave) },
            { FunctionBitMap.DO, slave => new DoModule(slave) },
            { FunctionBitMap.CNT, slave => new CounterModule(slave) },
            { FunctionBitMap.Power, slave => new PowerModule(slave) },
            { FunctionBitMap.COM, slave => new CommunicationModule(slave) },
        };

        /// <summary>
        /// Does nothing for a flag that has no creator. A second call for the same flag replaces
        /// the earlier module.
        /// </summary>
        public void SetModule(EcatSubDevice ecatSlave, FunctionBitMap function)
        {
            if (_creators.TryGetValue(function, out var creator))
            {
                _modules[function] = creator(ecatSlave);
            }
        }

        /// <summary>
        /// Returns null when no module was set for the flag, because TryGetValue leaves the out
        /// value at its default.
        /// </summary>
        public IAmaxModule GetModule(FunctionBitMap function)
        {
            _modules.TryGetValue(function, out var module);
            return module;
        }
    }
}
