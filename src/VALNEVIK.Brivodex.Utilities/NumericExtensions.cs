using System;

namespace VALNEVIK.Brivodex.Utilities
{
    /// <summary>
    /// Extensions of numbers used in layout.
    /// </summary>
    public static class NumericExtensions
    {
        /// <summary>
        /// The value when it can size an element, else 0 (for NaN, infinite and negative values).
        /// </summary>
        public static double GetUIUsableValue(this double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value) || value < 0 ? 0 : value;
        }
    }
}
