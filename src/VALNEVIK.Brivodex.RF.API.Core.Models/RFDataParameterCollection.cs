using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALNEVIK.Brivodex.RF.API.Core.Models
{
    /// <summary>
    /// Named parameters of a workspace's data, kept in the layout file.
    /// </summary>
    [Serializable]
    public class RFDataParameterCollection : Dictionary<string, object>
    {
        public RFDataParameterCollection()
        {
        }

        protected RFDataParameterCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            RunWithNoData = info.GetBoolean("RunWithNoData");
        }

        /// <summary>
        /// Tells the workspace to show its view without loading data.
        /// </summary>
        public bool RunWithNoData { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("RunWithNoData", RunWithNoData);
        }
    }
}
