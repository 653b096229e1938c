/*
 * A WPF value converter that also reports the DataTypes value it handles.
 */
using System.Windows.Data;
using VALNEVIK.Brivodex.RF.API.Data;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    public interface IBaseConverter : IValueConverter
    {
        DataTypes DataType { get; }
    }
}
