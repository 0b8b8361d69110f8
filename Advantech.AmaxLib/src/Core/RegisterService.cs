namespace Advantech.AmaxLib.Core;

/// <summary>
/// 硬體暫存器服務，提供直接讀寫 EtherCAT 子裝置暫存器的功能。
///
/// 警告：直接存取暫存器是低階操作，使用不當可能損害硬體。
/// 一般情況下應優先使用 SetOutputField + TransmitOutputBuffer（PDO）或 SdoService（字典）。
/// </summary>
public class RegisterService
{
    /// <summary>
    /// Raw register access goes past the PDO and SDO paths, and no address or length is checked in
    /// this layer.
    /// </summary>
    private readonly EcatSubDevice _slave;

    internal RegisterService(EcatSubDevice slave)
    {
        _slave = slave;
    }

    /// <summary>
    /// 讀取指定暫存器位址的資料。
    /// </summary>
    /// <param name="registerAddr">暫存器位址。</param>
    /// <param name="dataLength">欲讀取的位元組數。</param>
    /// <param name="buffer">輸出讀取到的資料緩衝區。</param>
    public bool ReadRegister(uint registerAddr, byte dataLength, out byte[] buffer)
    {
        // dataLength is a byte, so one read covers at most 255 bytes.
        return _slave.ReadRegister(registerAddr, dataLength, out buffer);
    }

    /// <summary>
    /// 直接寫入指定暫存器位址的資料。
    /// </summary>
    /// <param name="registerAddr">暫存器位址。</param>
    /// <param name="buffer">欲寫入的資料緩衝區。</param>
    public bool WriteRegister(uint registerAddr, byte[] buffer)
    {
        return _slave.WriteRegister(registerAddr, buffer);
    }
}
