namespace VALNEVIK.Brivodex.Utilities.General
{
    /// <summary>
    /// Extensions of nullable values.
    /// </summary>
    public static class NullableExtensions
    {
        /// <summary>
        /// True when both are null or both hold the same value.
        /// </summary>
        public static bool IsSame(this bool? value, bool? other)
        {
            return value.HasValue == other.HasValue && (!value.HasValue || value.Value == other.Value);
        }
    }
}
