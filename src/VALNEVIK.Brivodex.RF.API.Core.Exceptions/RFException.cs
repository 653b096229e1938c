using System;

namespace VALNEVIK.Brivodex.RF.API.Core.Exceptions
{
    /// <summary>
    /// An error of the report framework.
    /// </summary>
    [Serializable]
    public class RFException : Exception
    {
        public RFException(string message)
            : base(message)
        {
        }
    }
}
