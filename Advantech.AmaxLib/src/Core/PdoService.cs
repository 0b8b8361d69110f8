using System.Collections.Generic;

namespace Advantech.AmaxLib.Core;

/// <summary>
/// EtherCAT PDO 服務，提供輸入與輸出 PDO 的讀取、寫入、欄位查詢等功能。
/// </summary>
public class PdoService
{
    /// <summary>
    /// Every call in this class is forwarded to this one sub-device; the service holds no buffer or
    /// state of its own.
    /// </summary>
    private readonly EcatSubDevice _slave;

    /// <summary>
    /// Only the library creates this service, so the sub-device passed here is always one it built;
    /// null is not checked.
    /// </summary>
    internal PdoService(EcatSubDevice slave)
    {
        _slave = slave;
    }

    /// <summary>
    /// 讀取輸入 PDO 資料至緩衝區（讀取 EtherCAT Slave 回傳的狀態資料）。
    /// </summary>
    public AmaxErr ReadInputPdoToBuffer()
    {
        return _slave.ReadInputPdoToBuffer();
    }

    /// <summary>
    /// 讀取輸出 PDO 資料至緩衝區（失敗時回傳 false）。
    /// </summary>
    public bool ReadOutputPdoToBuffer()
    {
        // Unlike the input read, this returns only a bool, so no error code is available when the
        // output buffer cannot be fetched.
        return _slave.RetrieveOutputPdo();
    }

    /// <summary>
    /// 從輸入 PDO 緩衝區中讀取指定欄位的值。
    /// </summary>
    /// <param name="keyName">PDO 欄位名稱（例如 "Status_Word"）。</param>
    /// <param name="value">輸出欄位值。</param>
    [System.Obsolete("請使用泛型版本 GetInputField<T>(string, out T)。")]
    public AmaxErr GetInputField(string keyName, out object value)
    {
        return _slave.GetInputPdoField(keyName, out value);
    }

    /// <summary>
    /// [泛型] 從輸入 PDO 緩衝區中讀取指定欄位的值。
    /// </summary>
    /// <typeparam name="T">欄位值的型別。</typeparam>
    /// <param name="keyName">PDO 欄位名稱（例如 "Status_Word"）。</param>
    /// <param name="value">輸出欄位值。</param>
    public AmaxErr GetInputField<T>(string keyName, out T value)
    {
        var err = _slave.GetInputPdoField(keyName, out var raw);
        // The cast runs only on success, so a failed lookup yields default(T) and never throws; a
        // successful value of another type throws InvalidCastException, with no numeric
        // conversion.
        value = err == AmaxErr.AmaxSuccess ? (T)raw : default;
        return err;
    }

    /// <summary>
    /// 從輸出 PDO 緩衝區中讀取指定欄位的值。
    /// </summary>
    /// <param name="keyName">PDO 欄位名稱（例如 "Set_Position"）。</param>
    /// <param name="value">輸出欄位值。</param>
    [System.Obsolete("請使用泛型版本 GetOutputField<T>(string, out T)。")]
    public bool GetOutputField(string keyName, out object value)
    {
        return _slave.GetOutputPdoField(keyName, out value);
    }

    /// <summary>
    /// [泛型] 從輸出 PDO 緩衝區中讀取指定欄位的值。
    /// </summary>
    /// <typeparam name="T">欄位值的型別。</typeparam>
    /// <param name="keyName">PDO 欄位名稱（例如 "Set_Position"）。</param>
    /// <param name="value">輸出欄位值。</param>
    public AmaxErr GetOutputField<T>(string keyName, out T value)
    {
        var ok  = _slave.GetOutputPdoField(keyName, out var raw);
        // The sub-device gives only a bool here, so any failure is reported as AmaxCommandFailed,
        // whatever the cause.
        value = ok ? (T)raw : default;
        // Callers therefore cannot tell an unknown field from other errors on this path, unlike
        // the input and by-name reads.
        return ok ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
    }

    /// <summary>
    /// 於輸出 PDO 緩衝區中設定指定欄位的值（寫入後需呼叫 TransmitOutputBuffer 才能送出）。
    /// </summary>
    /// <param name="keyName">PDO 欄位名稱（例如 "Set_Position"）。</param>
    /// <param name="value">欲設定的值（必須與欄位型別相符）。</param>
    public AmaxErr SetOutputField(string keyName, object value)
    {
        // This changes the local output buffer only; nothing reaches the device until
        // TransmitOutputBuffer is called.
        return _slave.SetOutputPdoField(keyName, value);
    }

    /// <summary>
    /// 將存在輸出 PDO 緩衝區中的資料送出至 EtherCAT Slave（呼叫此方法才能真正送出即時輸出命令）。
    /// </summary>
    public AmaxErr TransmitOutputBuffer()
    {
        // Sends every field staged by SetOutputField so far, so several fields can be set and then
        // sent in one transmit.
        return _slave.TransmitOutputPdo();
    }

    /// <summary>
    /// 依名稱直接寫入輸出 PDO。
    /// </summary>
    /// <param name="entryName">PDO 欄位名稱。</param>
    /// <param name="setting">欲寫入的值。</param>
    /// <returns>AmaxSuccess 表示成功，否則返回錯誤碼。</returns>
    public AmaxErr WriteOutputByName(string entryName, object setting)
    {
        return _slave.SetOutputPdoByName(entryName, setting);
    }

    /// <summary>
    /// 依名稱讀取輸出 PDO 的欄位值（從輸出 PDO 緩衝區提取）。
    /// </summary>
    /// <param name="entryName">PDO 欄位名稱（例如 "Set_Position"）。</param>
    /// <param name="setting">輸出欄位值。</param>
    /// <returns>AmaxSuccess 表示成功，否則返回錯誤碼。</returns>
    [System.Obsolete("請使用泛型版本 GetOutputByName<T>(string, out T)。")]
    public AmaxErr ReadOutputByName(string entryName, out object setting)
    {
        return _slave.ReadOutputPdoByName(entryName, out setting);
    }

    /// <summary>
    /// [泛型] 依名稱讀取輸出 PDO 的欄位值（從輸出 PDO 緩衝區提取）。
    /// </summary>
    /// <typeparam name="T">欄位值的型別。</typeparam>
    /// <param name="entryName">PDO 欄位名稱（例如 "Set_Position"）。</param>
    /// <param name="setting">輸出欄位值。</param>
    public AmaxErr ReadOutputByName<T>(string entryName, out T setting)
    {
        var err = _slave.ReadOutputPdoByName(entryName, out var raw);
        // As with the other generic reads, default(T) is returned on error, and a successful value
        // of another type throws on the cast.
        setting = err == AmaxErr.AmaxSuccess ? (T)raw : default;
        return err;
    }

    /// <summary>
    /// 取得輸入 PDO 資料大小。
    /// </summary>
    public int GetInputSize()
    {
        return _slave.GetInputPdoSize();
    }

    /// <summary>
    /// 取得輸出 PDO 資料大小。
    /// </summary>
    public int GetOutputSize()
    {
        return _slave.GetOutputPdoSize();
    }

    /// <summary>
    /// 取得輸入 PDO 欄位清單。
    /// </summary>
    /// <param name="pdoList">輸出 PDO 欄位清單。</param>
    public void GetInputList(out List<EcatOdEntry> pdoList)
    {
        _slave.GetInputPdoList(out pdoList);
    }

    /// <summary>
    /// 取得輸出 PDO 欄位清單。
    /// </summary>
    /// <param name="pdoList">輸出 PDO 欄位清單。</param>
    public void GetOutputList(out List<EcatOdEntry> pdoList)
    {
        _slave.GetOutputPdoList(out pdoList);
    }

    /// <summary>
    /// 檢查指定名稱的輸入 PDO 欄位是否被此裝置支援。
    /// </summary>
    /// <param name="pdoFieldName">PDO 欄位名稱。</param>
    public bool IsInputSupported(string pdoFieldName)
    {
        return _slave.IsInputPdoSupported(pdoFieldName);
    }

    /// <summary>
    /// 檢查指定名稱的輸出 PDO 欄位是否被此裝置支援。
    /// </summary>
    /// <param name="pdoFieldName">PDO 欄位名稱。</param>
    public bool IsOutputSupported(string pdoFieldName)
    {
        return _slave.IsOutputPdoSupported(pdoFieldName);
    }

    /// <summary>
    /// 取得輸入 PDO 欄位定義。
    /// </summary>
    /// <param name="eCatOdName">PDO 欄位名稱。</param>
    public EcatOdEntry GetInPdoOdEntry(string eCatOdName)
    {
        return _slave.GetEcatInPdoOdEntry(eCatOdName);
    }

    /// <summary>
    /// 取得輸出 PDO 欄位定義。
    /// </summary>
    /// <param name="eCatOdName">PDO 欄位名稱。</param>
    public EcatOdEntry GetOutPdoOdEntry(string eCatOdName)
    {
        return _slave.GetEcatOutPdoOdEntry(eCatOdName);
    }

    /// <summary>
    /// 取得 PDO 指派資訊。
    /// </summary>
    public string GetPdoAssignment()
    {
        return _slave.GetPdoAssignment();
    }
}
