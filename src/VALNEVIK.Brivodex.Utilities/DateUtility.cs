using System;

namespace VALNEVIK.Brivodex.Utilities
{
    /// <summary>
    /// The client's clock, replaceable where another time source is needed.
    /// </summary>
    public static class DateUtility
    {
        public static Func<DateTime> NowForClient = () => DateTime.Now;
    }
}
