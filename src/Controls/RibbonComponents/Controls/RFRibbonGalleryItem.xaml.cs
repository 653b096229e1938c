/*
 * Gallery item whose markup is loaded by InitializeComponent, with an added Icon image property.
 */
using System.Windows;
using System.Windows.Media;
using Fluent;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Controls
{
	/// <summary>
	/// Interaction logic for RFRibbonGalleryItem.xaml
	/// </summary>
	public partial class RFRibbonGalleryItem : GalleryItem
	{
		#region Fields

		/// <summary>
		/// Icon defaults to null and has no change callback, so setting it affects only whatever
		/// binds to it.
		/// </summary>
		public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(RFRibbonGalleryItem), new UIPropertyMetadata(null));

		#region Constructors

		public RFRibbonGalleryItem()
		{
			InitializeComponent();
		}

		#endregion

		#endregion

		#region Properties

		public ImageSource Icon
		{
			get { return (ImageSource)GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}

		#endregion
	}
}
