namespace Advantech.OpcUa
{
    /// <summary>Which Modbus table a grid shows: 0X coils or 4X holding registers.</summary>
    public enum ModbusTableType
    {
        Table_0X,
        Table_4X
    }
}
