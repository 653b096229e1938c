using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Documents
{
    /// <summary>
    /// Image scaling, expressed in percentages.
    /// </summary>
    public class Scaling
    {
        // Various constants
        public const int Min = 10;
        /// <summary>
        /// Percentages are divided by this to give multipliers. For example, 150 gives 1.5.
        /// </summary>
        public static readonly double Multiplier = 100.0;
        public const int Normal = 100;
        public const int Max = 300;

        // Scaling of the page
        private int _WidthPercentage = Normal;
        private int _HeightPercentage = Normal;

        #region Constructors

        public Scaling()
        {
            // Normal scale
            WidthPercentage = Normal;
            HeightPercentage = Normal;
        }

        public Scaling(int scalePercentage)
            : this(scalePercentage, scalePercentage)
        {
        }

        public Scaling(int widthPercentage, int heightPercentage)
        {
            WidthPercentage = widthPercentage;
            HeightPercentage = heightPercentage;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Accessor for the width.
        /// </summary>
        public int WidthPercentage
        {
            get { return _WidthPercentage; }
            // Values are clamped to the range 10 to 300, so 5 becomes 10 and 500 becomes 300.
            set
            {
                if (value < Min) value = Min;
                if (value > Max) value = Max;

                _WidthPercentage = value;
            }
        }

        /// <summary>
        /// Accessor for the height.
        /// </summary>
        public int HeightPercentage
        {
            get { return _HeightPercentage; }
            set
            {
                if (value < Min) value = Min;
                if (value > Max) value = Max;

                _HeightPercentage = value;
            }
        }

        /// <summary>
        /// Returns the width scale multiplier (1.0 = 100%)
        /// </summary>
        public double Width
        {
            get { return WidthPercentage/Multiplier; }
        }

        /// <summary>
        /// Returns the height scale multiplier  (1.0 = 100%)
        /// </summary>
        public double Height
        {
            get { return HeightPercentage/Multiplier; }
        }

        /// <summary>
        /// Returns true if the scaling is normal (100%)
        /// </summary>
        public bool IsNormal
        {
            // Clamped whole percentages divided by 100 give exactly 1.0 only at 100.
            get { return (Width == 1.0 && Height == 1.0); }
        }

        #endregion

        /// <summary>
        /// Returns a scaled version of the given size.
        /// </summary>
        public Size Scale(Size size)
        {
            Size scaledSize = size;
            if (Width != 1.0) scaledSize.Width *= Width;
            if (Height != 1.0) scaledSize.Height *= Height;

            return scaledSize;
        }
    }

}
