/*
 * Gives direct access to a sub-device: its input and output PDO lists and sizes, plus raw register
 * reads and writes. Unlike the module classes, it does not derive from AmaxModuleBase. Each method
 * forwards to the EcatSubDevice given at construction and returns its result as is.
 */
using Advantech.AmaxLib.Core;
using EthercatTool.EtherCAT.ESI;
using System.Collections.Generic;

namespace Advantech.AmaxLib.Modules
{
    public class GeneralModule
    {
        private readonly EcatSubDevice _ecatModule;
        public GeneralModule(EcatSubDevice ecatSubDevice)
        {
            _ecatModule = ecatSubDevice;
        }

        /// <summary>
        /// The list comes from GetInputPdoList through the out parameter, and this class keeps no
        /// copy of it.
        /// </summary>
        public void GetInPdoMap(out List<EcatOdEntry> pdoList)
        {
            _ecatModule.GetInputPdoList(out pdoList);
        }

        public int GetPdoInSize()
        {
            return _ecatModule.GetInputPdoSize();
        }
        
        public int GetPdoOutSize()
        {
            return _ecatModule.GetOutputPdoSize();
        }

        public void GetOutPdoMap(out List<EcatOdEntry> pdoList)
        {
            _ecatModule.GetOutputPdoList(out pdoList);
        }

        /// <summary>
        /// Reads the register.
        /// </summary>
        /// <param name="registerAddr">The register address.</param>
        /// <param name="dataLength">Length of the data.</param>
        /// <param name="buffer">The buffer.</param>
        public bool ReadRegister(uint registerAddr, byte dataLength, out byte[] buffer)
        {
            // Returns the sub-device's bool result. Because dataLength is a byte, one call asks
            // for at most 255 bytes.
            return _ecatModule.ReadRegister(registerAddr, dataLength, out buffer);
        }

        /// <summary>
        /// Writes the register.
        /// </summary>
        /// <param name="registerAddr">The register address.</param>
        /// <param name="buffer">The buffer.</param>
        public bool WriteRegister(uint registerAddr, byte[] buffer)
        {
            return _ecatModule.WriteRegister(registerAddr, buffer);
        }


    }
}
