using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    /// <summary>
    /// A factory class to create framework and control styles.
    /// </summary>
    public class RFStyleFactory
    {

        public void CteateStyle()
        {
        }

        /// <summary>
        /// The file is created anew, so a shorter style written over a longer file leaves none of
        /// the old bytes behind.
        /// </summary>
        public void SaveStyleToFile( Style style , string fileName )
        {
            using(var opt = File.Create(fileName))
            {
                SaveStyle( style , opt );
                opt.Close();
            }
        }

        public void SaveStyle( Style style , Stream stream )
        {
            XamlWriter.Save( style , stream );
        }

        /// <summary>
        /// The new style inherits every setter of baseStyle and applies to targetType.
        /// </summary>
        public Style SubClassStyle( Type targetType , Style baseStyle )
        {
            return new Style( targetType , baseStyle );
        }
    }
}
