using System.Collections.Generic;

namespace Advantech.AmaxLib.Core;

/// <summary>
/// EtherCAT SDO 服務，提供 SDO 讀寫、韌體版本查詢、功能支援檢查等功能。
/// </summary>
public class SdoService
{
    /// <summary>
    /// Every SDO call is forwarded to this one sub-device; this class adds only the typed and
    /// string conversions.
    /// </summary>
    private readonly EcatSubDevice _slave;

    internal SdoService(EcatSubDevice slave)
    {
        _slave = slave;
    }

    /// <summary>
    /// 依名稱讀取設定。
    /// </summary>
    /// <param name="entryName">SDO 欄位名稱（例如 "Mode_of_Operation"）。</param>
    /// <param name="setting">輸出欄位值（型別對應 SDO 資料型別）。</param>
    [System.Obsolete("請使用泛型版本 GetConfigByName<T>(string, out T)。")]
    public AmaxErr ReadConfigByName(string entryName, out object setting)
    {
        return _slave.ReadConfigByName(entryName, out setting);
    }

    /// <summary>
    /// [泛型] 依名稱讀取設定。
    /// </summary>
    /// <typeparam name="T">欄位值的型別。</typeparam>
    /// <param name="entryName">SDO 欄位名稱（例如 "Mode_of_Operation"）。</param>
    /// <param name="setting">輸出欄位值。</param>
    public AmaxErr ReadConfigByName<T>(string entryName, out T setting)
    {
        var err = _slave.ReadConfigByName(entryName, out var raw);
        // A value of a different type than T throws InvalidCastException even on success, so T
        // must match the object's data type exactly.
        setting = err == AmaxErr.AmaxSuccess ? (T)raw : default;
        return err;
    }

    /// <summary>
    /// 依名稱寫入設定。
    /// </summary>
    /// <param name="entryName">SDO 欄位名稱（例如 "Modulo"）。</param>
    /// <param name="setting">欲寫入的值。</param>
    public AmaxErr WriteConfigByName(string entryName, object setting)
    {
        return _slave.WriteConfigByName(entryName, setting);
    }

    /// <summary>
    /// 取得指定 SDO 欄位的列舉選項清單（列舉項目名稱與值）。
    /// </summary>
    /// <param name="odName">SDO 欄位名稱。</param>
    /// <param name="enumItems">列舉文字陣列。</param>
    /// <param name="ids">列舉值陣列。</param>
    public AmaxErr GetEnumItems(string odName, out string[] enumItems, out int[] ids)
    {
        return _slave.GetEnumItems(odName, out enumItems, out ids);
    }

    /// <summary>
    /// 讀取 EtherCAT 子裝置的韌體版本（FW Version）。
    /// </summary>
    /// <param name="version">輸出韌體版本字串。</param>
    public AmaxErr ReadFwVersion(out string version)
    {
        var err = _slave.ReadFwVersion(out var raw);
        // The result is null both on error and when the device returns a null value, so a null
        // version does not by itself mean failure.
        version = err == AmaxErr.AmaxSuccess ? raw?.ToString() : null;
        return err;
    }

    /// <summary>
    /// 讀取子裝置的 VendorID（廠商識別碼）。
    /// </summary>
    /// <param name="vendorId">輸出 VendorID 字串。</param>
    public AmaxErr ReadVendorIDInOD(out string vendorId)
    {
        var err = _slave.ReadVendorIDInOD(out var raw);
        // The vendor ID read from the object dictionary is turned into text through ToString, so
        // its format is whatever the raw value gives.
        vendorId = err == AmaxErr.AmaxSuccess ? raw?.ToString() : null;
        return err;
    }

    /// <summary>
    /// 讀取編碼器的韌體版本（Encoder FW Version）。
    /// </summary>
    /// <param name="version">輸出編碼器韌體版本字串。</param>
    public AmaxErr ReadEncoderFwVersion(out string version)
    {
        var err = _slave.ReadEncoderFwVersion(out var raw);
        version = err == AmaxErr.AmaxSuccess ? raw?.ToString() : null;
        return err;
    }

    /// <summary>
    /// 檢查指定名稱的 SDO 欄位是否被子裝置所支援。
    /// </summary>
    /// <param name="featureName">SDO 欄位名稱。</param>
    public AmaxErr IsFeatureSupported(string featureName)
    {
        // This returns an error code, unlike IsCfgSupported which returns bool, so callers must
        // compare with AmaxSuccess.
        return _slave.IsFeatureSupported(featureName);
    }

    /// <summary>
    /// 檢查指定名稱的設定參數是否被子裝置所支援。
    /// </summary>
    /// <param name="cfgName">參數名稱（例如 "Encoder_Offset"）。</param>
    public bool IsCfgSupported(string cfgName)
    {
        return _slave.IsCfgSupported(cfgName);
    }

    /// <summary>
    /// 取得此 EtherCAT 子裝置所支援的所有 SDO（功能）欄位清單。
    /// </summary>
    /// <param name="featureList">輸出 SDO 欄位定義清單。</param>
    public void GetFeatureList(out List<EcatOdEntry> featureList)
    {
        _slave.GetFeatureList(out featureList);
    }

    /// <summary>
    /// 取得指定名稱的 SDO 欄位定義。
    /// </summary>
    /// <param name="eCatOdName">SDO 欄位名稱（例如 "Mode_of_Operation"）。</param>
    public EcatOdEntry GetSdoOdEntry(string eCatOdName)
    {
        return _slave.GetEcatSdoOdEntry(eCatOdName);
    }
}
