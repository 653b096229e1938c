namespace VALNEVIK.Brivodex.RF.API.Data
{
    /// <summary>
    /// The data type a value converter handles.
    /// </summary>
    public enum DataTypes
    {
        Enum
    }
}
