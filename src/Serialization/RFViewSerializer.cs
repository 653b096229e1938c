using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Controls.RibbonComponents.Dialogs;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;
using VALNEVIK.Brivodex.RF.Core.Presentation.Views;
using VALNEVIK.Brivodex.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
	/// <summary>
	/// Serializes and deserializes a view <see cref="RFForm.xaml.cs"  >RFForm.xaml.cs</see>.
	/// </summary>
	public abstract class RFViewSerializer
	{
	  /// <summary>
	  /// This logger is used only by the static clone helpers to warn about null items. Everything
	  /// else logs through RFLogger.
	  /// </summary>
	  private static readonly ILogger _logger =
	    LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Z-Indexes of the loaded header items.
		/// </summary>
		protected Dictionary<UIElement, int> HeaderItemsZIndexDictionary = new Dictionary<UIElement, int>();

		/// <summary>
		/// Z-Indexes of the loaded body items.
		/// </summary>
		protected Dictionary<UIElement, int> BodyItemsZIndexDictionary = new Dictionary<UIElement, int>();

		/// <summary>
		/// Z-Indexes of the loaded footer items.
		/// </summary>
		protected Dictionary<UIElement, int> FooterItemsZIndexDictionary = new Dictionary<UIElement, int>();

		/// <summary>
		/// Initializes a new instance of IRFViewSerializer
		/// </summary>
		/// <param name="viewModel">RFFormViewModel responsible for the view to be seriealized.</param>
		protected RFViewSerializer(IRFViewModelBase viewModel)
		{
			// Only ViewModel is set here, so WorkspaceVm stays null for an instance built this
			// way. The other constructor does the reverse.
			ViewModel = viewModel;
		}

		/// <summary>
		/// Initializes a new instance of IRFViewSerializer
		/// </summary>
		/// <param name="workspaceVM">RFWorkspaceViewModel responsible for the view to be seriealized.</param>
		protected RFViewSerializer(IRFWorkspaceViewModel workspaceVM)
		{
			WorkspaceVm = workspaceVM;
		}

		/// <summary>
		/// RFWorkspaceViewModel responsible for the serialized view.
		/// </summary>
		public IRFWorkspaceViewModel WorkspaceVm { get; private set; }

		/// <summary>
		/// RFFormViewModel responsible for the serialized view.
		/// </summary>
		public IRFViewModelBase ViewModel { get; private set; }

		/// <summary>
		/// Saves the passed view.
		/// </summary>
		/// <param name="view">The view to be saved.</param>
		/// <param name="xWriter">The XMLWriter to be used in saving the view.</param>
		public virtual void Save(RFViewBase view, XmlWriter xWriter)
		{
			///To keep the order of the XML file we 
			///create a header control
			XElement header = SerializeHeader(view);
			///create a body control
			XElement body = SerializeBody(view);
			///and finally we create a footer control
			XElement footer = SerializeFooter(view);
			///then we create the view header
			XElement xView = SerializeView(view);

			// Header, body and footer go into the RFRoot element returned by SerializeView, beside
			// ViewDef rather than inside it. LoadView looks for them as children of the root and
			// needs all three, so an override that returns null for one produces a file LoadView
			// cannot read.
			if(header != null)
			{
				///add the header to the view
				xView.Add(header);
			}

			if(body != null)
			{
				///add the body to the view
				xView.Add(body);
			}

			if(footer != null)
			{
				///add the footer to the view
				xView.Add(footer);
			}
			///save the view with all the serialized data
			///to the passed XML writer object
			xView.Save(xWriter);
		}

		/// <summary>
		/// Serializes main properties of a view.
		/// </summary>
		/// <param name="view">The serialized view.</param>
		/// <returns>The view properties as an XEelment object.</returns>
		protected virtual XElement SerializeView(RFViewBase view)
		{
			///create the root
			XElement rfRootElement = new XElement("RFRoot");
			///create the view element
			XElement xResultNode = new XElement("ViewDef");

			#region ViewModel
			///Store the ViewModel
			XElement xWorkspaceVM = new XElement("WorkspaceViewModel");

			// The assembly-qualified name is written so that LoadView can resolve it and require
			// the target view's workspace view model to be exactly this type. If the name is null,
			// the attribute is left out, and LoadView then loads nothing and raises nothing.
			string viewModelType = view.WorkspaceViewModel.GetType().AssemblyQualifiedName;
			if(viewModelType != null)
			{
				XAttribute viewModelTypeAttr =
					new XAttribute("ViewModelType", viewModelType);
				xWorkspaceVM.Add(viewModelTypeAttr);
			}		

			string viewModelName = view.WorkspaceViewModel.CustomName;
			// XElement.Value rejects null, so CustomName must be non-null here. An empty name is
			// written but ignored on load, which keeps the loaded view model's own name.
			XElement viewModelNameElem = new XElement("WorkspaceName"){Value = viewModelName};
			xWorkspaceVM.Add(viewModelNameElem);

			string viewModelDescription = view.WorkspaceViewModel.CustomDescription;
			// CustomDescription follows the same null and empty rules as the name.
			XElement viewModelDesciptionElem = new XElement("WorkspaceDescription") { Value = viewModelDescription };
			xWorkspaceVM.Add(viewModelDesciptionElem);

			xResultNode.Add(xWorkspaceVM);
			if(view.WorkspaceViewModel.DataViewModel.DataParameters != null)
			{
			  // DataParameters go through BinaryFormatter, so the whole object graph must be
			  // serializable. On SerializationException the error is logged and the element is
			  // written with empty content. Any other exception ends the save.
			  string binaryData = SerailiseDataUsingBinary(view.WorkspaceViewModel.DataViewModel.DataParameters);

			  XElement xdataParameters =
			    new XElement("DataParameters", binaryData);
				xResultNode.Add(xdataParameters);
			}
			#endregion

			#region Page Props

			///Page size.
			XElement pageSizeNode = new XElement("PageSize");
			// The enum is written by its name, which Enum.Parse reads back in LoadViewDef. Width
			// and height fall back to the laid-out size when the media size has none: no Height
			// and an ActualHeight of 1122.5 gives PageSizeHeight="1122.5". XAttribute formats
			// doubles culture-invariantly, matching the invariant double.Parse used on load.
			var pageSizeAttrib = new XAttribute("PageSizeName",
							view.PageMediaSize.PageMediaSizeName.HasValue ? view.PageMediaSize.PageMediaSizeName.Value : PageMediaSizeName.Unknown);
			pageSizeNode.Add(pageSizeAttrib);
			var pageSizeHeight = new XAttribute("PageSizeHeight",
						view.PageMediaSize.Height.HasValue ? view.PageMediaSize.Height.Value : view.ActualHeight);
			pageSizeNode.Add(pageSizeHeight);
			var pageSizeWidth = new XAttribute("PageSizeWidth",
							view.PageMediaSize.Width.HasValue ? view.PageMediaSize.Width.Value : view.ActualWidth);
			pageSizeNode.Add(pageSizeWidth);
			xResultNode.Add(pageSizeNode);

			///Page orientation.
			XElement pageOrientation = new XElement("PageOrientation", XamlWriter.Save(view.Orientation));
			// Orientation, margin and color are stored as XAML text and read back through
			// RFLayoutMarkup.Parse in LoadViewDef.
			xResultNode.Add(pageOrientation);

			///Page Margin
			XElement pageMargin = new XElement("PageMargin", XamlWriter.Save(view.PageMargin));
			xResultNode.Add(pageMargin);

			///Page color
			XElement pageColor = new XElement("PageColor", XamlWriter.Save(view.PageColor));
			xResultNode.Add(pageColor);

			///Watermark
			if(view.Watermark != null)
			{
				// A text watermark is stored as XAML text inside RFWatermark, and a picture
				// watermark as a nested PictureWatermark element. The Type attribute selects the
				// reader on load. Any other watermark type is not written, so such a view reloads
				// with no watermark.
				if(view.Watermark is RFTextWatermark)
				{
					var txtWtrmrk = new XElement("RFWatermark", XamlWriter.Save(view.Watermark));
					var type = typeof (RFTextWatermark);
					string txtWtrmkType = type.AssemblyQualifiedName;
					if(txtWtrmkType != null)
					{
						XAttribute typeAttr = new XAttribute("Type", txtWtrmkType);
						txtWtrmrk.Add(typeAttr);
					}
					xResultNode.Add(txtWtrmrk);
				}
				else if(view.Watermark is RFPictureWatermark)
				{
					RFPictureWatermark picWtrmrk = view.Watermark as RFPictureWatermark;
					XElement serializedPicWtrmk = SerializePictureWatermark(picWtrmrk);
					xResultNode.Add(serializedPicWtrmk);
				}
			}

			#endregion Page Props

			///We are creating root to enable xml file that doesnt have a root create exception when loaded.
			rfRootElement.Add(xResultNode);
			// The root is returned, not ViewDef, and callers add the section elements to it.
			return rfRootElement;
		}

		/// <summary>
		/// The RFWatermark element built here carries the Type attribute that LoadViewDef checks
		/// before calling DeserializePictureWatermark.
		/// </summary>
		public XElement SerializePictureWatermark(RFPictureWatermark component)
		{
			var serializedWtrMrk = new XElement("RFWatermark");
			var classType = typeof (RFPictureWatermark);
			var picWtrmkType = classType.AssemblyQualifiedName;
			if(picWtrmkType != null)
			{
				XAttribute typeAttr = new XAttribute("Type", picWtrmkType);
				serializedWtrMrk.Add(typeAttr);
			}
			var picWtrMk = new XElement("PictureWatermark");

			var serializedOpacity = new XAttribute("Opacity", component.Opacity);
			picWtrMk.Add(serializedOpacity);

			// Image data is written only when the image has a StreamSource. An image without one
			// reloads as a watermark with no image.
			if(component.Image != null && component.Image.StreamSource != null)
			{
				string imgStringData = ImageSourceUtility.GetBase64SerializedImageData(component.Image.StreamSource as MemoryStream);
				var stringData = new XElement("WatermarkImage") { Value = imgStringData };
				picWtrMk.Add(stringData);
			}

			serializedWtrMrk.Add(picWtrMk);
			return serializedWtrMrk;
		}

        /// <summary>
        /// Saves the view nto a XElement
        /// </summary>
        /// <param name="view"><see cref="RFViewBase"/> View to save</param>
        /// <returns>XElement of the saved view</returns>
        private XElement SaveView(RFViewBase view)
        {
            XElement header = SerializeHeader(view);
            XElement body = SerializeBody(view);
            XElement footer = SerializeFooter(view);
            XElement xView = SerializeView(view);

            if (header != null)
            {
                ///add the header to the view
                xView.Add(header);
            }

            if (body != null)
            {
                ///add the body to the view
                xView.Add(body);
            }

            if (footer != null)
            {
                ///add the footer to the view
                xView.Add(footer);
            }

            return xView;
        }

        /// <summary>
        /// Saves the view to the file path entered.
        /// </summary>
        /// <param name="view">View to be saved.</param>
        /// <param name="filePath">File path to be saved.</param>
        public virtual void SaveViewToFile(RFViewBase view, string filePath)
        {
            // XElement.Save creates the file or overwrites an existing one.
            SaveView(view).Save(filePath);
        }

        /// <summary>
        /// Saves the view into a stream.
        /// </summary>
        /// <param name="view">Ivew to be saved</param>
        /// <param name="streamName">Stream used to save.</param>
        public virtual void SaveViewToStream(RFViewBase view, Stream streamName)
        {
            // The stream is written to but not closed, and it stays with the caller.
            SaveView(view).Save(streamName);
        }

		/// <summary>
		/// Serializes the header of passed view.
		/// </summary>
		/// <param name="view">The view whose header is serialized.</param>
		/// <returns>Returns serialized header as virtual class.</returns>
		protected virtual XElement SerializeHeader(RFViewBase view)
		{
			// Only children that implement IRFControl are written. ClearIRFControls removes the
			// same set on load, so other children of the area are neither saved nor replaced.
			return SerializeUIItems("HeaderDef", view.HeaderAreaContainer, view.HeaderItems.OfType<IRFControl>().Cast<UIElement>().ToList());
		}

		/// <summary>
		/// Serializes the body of passed view.
		/// </summary>
		/// <param name="view">The view whose body is serialized.</param>
		/// <returns>Returns serialized body as an virtual class.</returns>
		protected virtual XElement SerializeBody(RFViewBase view)
		{
			return SerializeUIItems("BodyDef", view.BodyAreaContainer, view.BodyItems.OfType<IRFControl>().Cast<UIElement>().ToList());
		}

		/// <summary>
		/// Seralizes the footer of passed view.
		/// </summary>
		/// <param name="view">The view whose footer is serialized.</param>
		/// <returns>Returns serialized footer as an virtual class.</returns>
		protected virtual XElement SerializeFooter(RFViewBase view)
		{
			return SerializeUIItems("FooterDef", view.FooterAreaContainer, view.FooterItems.OfType<IRFControl>().Cast<UIElement>().ToList());
		}

		/// <summary>
		/// Serializes a view UIItem
		/// </summary>
		/// <param name="containerNodeName">container Node Name</param>
		/// <param name="container">The container to serialize</param>
		/// <param name="designerItems">The enumeration of UIElements of view.</param>
		/// <returns>Returns serialized UIElement data as an XElement.</returns>
		protected XElement SerializeUIItems(string containerNodeName, ContentControl container, IEnumerable<UIElement> designerItems)
		{
			return SerializeUIElements(containerNodeName, container, designerItems);
		}

		/// <summary>
		/// Loads saved view by passed TextReader object.
		/// </summary>
		/// <param name="textW">The TextReader object which is used in order to read the saved view.</param>
		public virtual void LoadView(TextWriter textW)
		{
		}

		/// <summary>
		/// Loads saved view by passed fileName.
		/// </summary>
		/// <param name="view">RFForm</param>
		/// <param name="fileName">The name of file which contains serialized view.</param>
		public virtual void LoadView(RFViewBase view, string fileName)
		{
			// Errors while opening the file are not logged. Only failures inside the stream
			// overload are.
			using(FileStream fs = File.OpenRead(fileName))
			{
				LoadView(view, fs);
				fs.Close();
			}
		}

		/// <summary>
		/// Loads saved view by passed Stream.
		/// </summary>
		/// <param name="view">RFForm</param>
		/// <param name="stream">The stream that contains serialized view data.</param>
		public virtual void LoadView(RFViewBase view, Stream stream)
		{
			// The flag is set before the try, so it stays true even when loading fails.
			view.LoasAsCustomReport = true;
			try
			{
				// XmlReader.Create leaves CloseInput false by default, so disposing the reader
				// does not close the stream, which stays with the caller.
				using(XmlReader reader = XmlReader.Create(stream))
				{
					XElement docRoot = XElement.Load(reader);
					// First() throws when the root has no ViewDef child, so the document root must
					// be the RFRoot written by SerializeView.
					XElement viewNode = docRoot.Elements("ViewDef").First();

					#region Load ViewDef Info
					if(viewNode != null)
					{
						XElement workspaceVM = viewNode.Element("WorkspaceViewModel");
						if(workspaceVM != null)
						{
							XAttribute viewModelTypeAttr =
								workspaceVM.Attribute("ViewModelType");
							if(viewModelTypeAttr != null)
							{
								///Workspace
								Type typeWorkSpace =
									RFTypeResolver.GetType(
										viewModelTypeAttr.Value, false);

								// A type name that cannot be resolved counts as a mismatch and
								// throws as well. This keeps a layout from being applied to a view
								// whose workspace view model is of another type.
								if((typeWorkSpace != null) && (typeWorkSpace == view.WorkspaceViewModel.GetType()))
								{
									///Workspace name.
									XElement workspaceName = workspaceVM.Element("WorkspaceName");
									// An empty saved name or description is skipped, and the
									// current value stays.
									if((workspaceName != null) && (!String.IsNullOrEmpty(workspaceName.Value)))
									{
										view.WorkspaceViewModel.CustomName = workspaceName.Value;
									}

									XElement workspaceDesc = workspaceVM.Element("WorkspaceDescription");
									if((workspaceDesc != null) && (!String.IsNullOrEmpty(workspaceDesc.Value)))
									{
										view.WorkspaceViewModel.CustomDescription = workspaceDesc.Value;
									}

									LoadViewDef(view, viewNode);

									// Each section is required, because First() throws
									// InvalidOperationException when HeaderDef, BodyDef or
									// FooterDef is missing. Sections are cleared and refilled one
									// at a time, so if a later section fails, the earlier ones
									// have already been replaced.
									LoadHeaderItems(view, docRoot.Elements("HeaderDef").First());

									LoadBodyItems(view, docRoot.Elements("BodyDef").First());

									LoadFooterItems(view, docRoot.Elements("FooterDef").First());

									// This runs after all three sections are filled, so the
									// z-index captured at deserialization is applied again once
									// every element has joined the view.
									ApplyZIndexes();
								}
								else
								{
									throw new RFException("Workspace type does not match with view.");
								}
							}
						}
					}
					#endregion Load ViewDef Info
				}
			}
			catch(OutOfMemoryException ex)
			{
				// Both handlers log and rethrow with the original stack. Any exception, including
				// a workspace type mismatch, reaches the caller.
				RFLogger.LogError(ex);
				throw;
			}
			catch(Exception ex)
			{
				RFLogger.LogError(ex);
				throw;
			}
		}

		/// <summary>
		/// Applies Z-Indexes to body/header/footer controls.
		/// </summary>
		protected void ApplyZIndexes()
		{
			foreach(var item in BodyItemsZIndexDictionary.Where(item => item.Key != null))
			{
				item.Key.SetValue(Panel.ZIndexProperty, item.Value);
			}

			foreach(var item in HeaderItemsZIndexDictionary.Where(item => item.Key != null))
			{
				item.Key.SetValue(Panel.ZIndexProperty, item.Value);
			}

			foreach(var item in FooterItemsZIndexDictionary.Where(item => item.Key != null))
			{
				item.Key.SetValue(Panel.ZIndexProperty, item.Value);
			}
		}

		/// <summary>
		/// Loads view definition (page size, orientation, margin) from serialized data.
		/// </summary>
		/// <param name="view">The RFForm view.</param>
		/// <param name="viewDefNode">The element containing the view definition.</param>
		protected virtual void LoadViewDef(RFViewBase view, XElement viewDefNode)
		{
            if (viewDefNode != null)
            {
                #region Page Props

                // Only RFException is caught here, and it clears the watermark. A FormatException
                // from double.Parse, an ArgumentException from Enum.Parse or an
                // InvalidCastException from the casts below reaches LoadView and aborts the whole
                // load.
                try
                {
                    ///Page Size.
                    XElement pageSize = viewDefNode.Element("PageSize");
                    if (pageSize != null)
                    {
                        XAttribute pageSizeName = pageSize.Attribute("PageSizeName");
                        XAttribute pageSizeHeight = pageSize.Attribute("PageSizeHeight");
                        XAttribute pageSizeWidth = pageSize.Attribute("PageSizeWidth");
                        // All three attributes must be present, otherwise the page size is left
                        // unchanged. An empty value falls back to Unknown or to the view's
                        // laid-out size.
                        if ((pageSizeName != null) && pageSizeHeight != null && pageSizeWidth != null)
                        {
                            PageMediaSizeName pname = string.IsNullOrEmpty(pageSizeName.Value) ? PageMediaSizeName.Unknown :
                                (PageMediaSizeName)Enum.Parse(typeof(PageMediaSizeName), pageSizeName.Value);
                            double pheight = string.IsNullOrEmpty(pageSizeHeight.Value) ? view.ActualHeight : double.Parse(pageSizeHeight.Value, CultureInfo.InvariantCulture);
                            double pwidth = string.IsNullOrEmpty(pageSizeWidth.Value) ? view.ActualWidth : double.Parse(pageSizeWidth.Value, CultureInfo.InvariantCulture);
                            // The PageMediaSize constructor takes the width before the height.
                            view.PageMediaSize = new PageMediaSize(pname, pwidth, pheight);
                        }
                    }

                    ///Page Orientation
                    XElement pOrientation = viewDefNode.Element("PageOrientation");
                    if ((pOrientation != null) && (!String.IsNullOrEmpty(pOrientation.Value)))
                    {
                        // The parse result is cast directly, so text that does not yield a
                        // PageOrientation throws. PageColor differs: a result that is not a Brush
                        // is simply ignored there.
                        PageOrientation p = (PageOrientation)RFLayoutMarkup.Parse(pOrientation.Value);
                        view.Orientation = p;
                    }

                    ///Page Margin
                    XElement pMargin = viewDefNode.Element("PageMargin");
                    if ((pMargin != null) && (!String.IsNullOrEmpty(pMargin.Value)))
                    {
                        Thickness p = (Thickness)RFLayoutMarkup.Parse(pMargin.Value);
                        view.PageMargin = p;
                    }

                    ///Page Color
                    XElement pPageColor = viewDefNode.Element("PageColor");
                    if (pPageColor != null)
                    {
                        object color = RFLayoutMarkup.Parse(pPageColor.Value);

                        // A null or non-Brush result keeps the current page color.
                        if ((color != null) && (color is Brush))
                        {
                            view.PageColor = (color as Brush);
                        }
                    }

                    ///Watermark
                    XElement rfWtrmk = viewDefNode.Element("RFWatermark");
                    // With no RFWatermark element, any existing watermark is removed. If the Type
                    // attribute is missing, cannot be resolved or names another type, the current
                    // watermark is kept.
                    if (rfWtrmk != null)
                    {
                        XAttribute wMrkAttr =
                            rfWtrmk.Attribute("Type");
                        if (wMrkAttr != null)
                        {
                            Type typewMrk = RFTypeResolver.GetType(wMrkAttr.Value, false);
                            if (typewMrk != null)
                            {
                                if (typewMrk == typeof(RFPictureWatermark))
                                {
                                    RFPictureWatermark wMrk = DeserializePictureWatermark(rfWtrmk);
                                    if (wMrk != null)
                                    {
                                        view.Watermark = wMrk;
                                    }
                                }
                                else if (typewMrk == typeof(RFTextWatermark))
                                {
                                    // The text watermark was saved as XAML element content, so
                                    // Value returns that XAML string.
                                    object obj = RFLayoutMarkup.Parse(rfWtrmk.Value);
                                    if ((obj != null) && (obj is RFWatermark))
                                    {
                                        view.Watermark = (obj as RFWatermark);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        view.Watermark = null;
                    }
                }
                catch (RFException ex)
                {
                    RFLogger.LogError(ex);
                    view.Watermark = null;
                }

                ///Force view to another state to redraw properly.
                view.InvalidateVisual();

                #endregion Page Props
            }
		}

	  public RFPictureWatermark DeserializePictureWatermark(XElement serializedData)
		{
			if(serializedData != null)
			{
				var picWtrMk = serializedData.Element("PictureWatermark");
				if(picWtrMk != null)
				{
					var pictureWatermark = new RFPictureWatermark();
					var pOpacity = picWtrMk.Attribute("Opacity");
					if(pOpacity != null)
					{
						double dOpacity;
						// If Opacity does not parse, TryParse leaves 0 and the watermark becomes
						// fully transparent instead of failing.
						double.TryParse(pOpacity.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out dOpacity);
						pictureWatermark.Opacity = dOpacity;
					}

					var wMrkImg = picWtrMk.Element("WatermarkImage");
					if(wMrkImg != null)
					{
						var bitmapImage = ImageSourceUtility.GetBitmapImageFromBase64SerializedData(wMrkImg.Value);
						pictureWatermark.Image = bitmapImage;
					}
					// A watermark is returned even without image or opacity. The result is null
					// only when the element or its PictureWatermark child is missing.
					return pictureWatermark;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads header body items from serialized data.
		/// </summary>
		/// <param name="view">The Rf view which is loaded.</param>
		/// <param name="headerContainerElement">An view element which is loaded.</param>
		protected virtual void LoadHeaderItems(RFViewBase view, XElement headerContainerElement)
		{
			// This removes only IRFControl children, matching what SerializeHeader writes.
			ClearIRFControls(view.HeaderItems);

			foreach (var node in headerContainerElement.Elements("RFControlDef"))
			{
				// Only RFException is caught for each control, so a failing control is logged and
				// skipped. Any other exception aborts the load.
				try
				{
					if (node != null)
					{
						XAttribute controlXType = node.Attribute("Type");
						// A node without a Type, or whose type has no serializer attribute, is
						// skipped without a log entry.
						if (controlXType != null)
						{
							// We take the Control Serializer configured as a custom Attribute in the .cs class
							// Get Type for the passes UIElements
							RFComponentSerializerProviderAttribute controlXTypeSerializerAttribute =
							  RFComponentSerializerProviderAttributeUtility.GetAttribute(RFTypeResolver.GetType(controlXType.Value, false));


							// Create the UIElementInstance
							// We use this from the AttributeSerializer but custom deserialization is responsibility of the client, 
							// so do NOT do things like Item.Data = new Item(data) as Item;
							// A navigator.NavigateToRow(something) would be more suitable for the rf controls
							if (controlXTypeSerializerAttribute != null)
							{
								UIElement el = controlXTypeSerializerAttribute.Serializer.Deserialize(node) as UIElement;
								if (el != null)
								{
									// The z-index is recorded before the element is added to the
									// collection and is reapplied later by ApplyZIndexes.
									HeaderItemsZIndexDictionary.Add(el, (int)el.GetValue(Panel.ZIndexProperty));
									view.HeaderItems.Add(el);
								}
							}
						}
					}
				}
				catch (RFException ex)
				{
					RFLogger.LogError(ex);
				}
			}

			XAttribute heightAttr = headerContainerElement.Attribute("Height");
			if (heightAttr != null)
			{
				double height;
				// A Height that fails to parse becomes 0, and the check below ignores it, just as
				// it ignores a saved 0.
				double.TryParse(heightAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out height);
				if ((height > 0) && (view.ViewParts != null) && (view.ViewParts.Header != null))
				{
					view.ViewParts.Header.Height = height;
					// The height was written from the header area, so a view whose template is
					// already applied gets it back there too (otherwise OnApplyTemplate copies it).
					if (view.HeaderAreaContainer != null)
					{
						view.HeaderAreaContainer.Height = height;
					}
				}
			}
		}

		/// <summary>
		/// Loads view body items from serialized data.
		/// </summary>
		/// <param name="view">The RFForm view.</param>
		/// <param name="bodyContainerElement">The element containing saved body items.</param>
		protected virtual void LoadBodyItems(RFViewBase view, XElement bodyContainerElement)
		{
			ClearIRFControls(view.BodyItems);

			foreach (var node in bodyContainerElement.Elements("RFControlDef"))
			{
				try
				{
					if (node != null)
					{
						XAttribute controlXType = node.Attribute("Type");
						if (controlXType != null)
						{
							// We take the Control Serializer configured as a custom Attribute in the .cs class
							// Get Type for the passes UIElements
							RFComponentSerializerProviderAttribute controlXTypeSerializerAttribute =
							  RFComponentSerializerProviderAttributeUtility.GetAttribute(RFTypeResolver.GetType(controlXType.Value, false));


							// Create the UIElementInstance
							// We use this from the AttributeSerializer but custom deserialization is responsibility of the client, 
							// so do NOT do things like Item.Data = new Item(data) as Item;
							// A navigator.NavigateToRow(something) would be more suitable for the rf controls
							if (controlXTypeSerializerAttribute != null)
							{
								UIElement element = controlXTypeSerializerAttribute.Serializer.Deserialize(node) as UIElement;
								if (element != null)
								{
									// The z-index is captured here by the same rule as for the
									// header items.
									BodyItemsZIndexDictionary.Add(element, (int)element.GetValue(Panel.ZIndexProperty));
									view.BodyItems.Add(element);
								}
							}
                        }
					}
				}
				catch (RFException ex)
				{
					RFLogger.LogError(ex);
				}
			}

			XAttribute heightAttr = bodyContainerElement.Attribute("Height");
			if (heightAttr != null)
			{
				double height;
				double.TryParse(heightAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out height);
				// Unlike header and footer, the body height goes only to BodyAreaContainer and
				// needs no ViewParts entry.
				if ((height > 0) && (view.BodyAreaContainer != null))
				{
					view.BodyAreaContainer.Height = height;
				}
			}
		}

		/// <summary>
		/// Loads view footer items from serialized data.
		/// </summary>
		/// <param name="view">The RFForm view.</param>
		/// <param name="footerContainerElement">The element containing saved footer items.</param>
		protected virtual void LoadFooterItems(RFViewBase view, XElement footerContainerElement)
		{
			ClearIRFControls(view.FooterItems);

			foreach (var node in footerContainerElement.Elements("RFControlDef"))
			{
				try
				{
					if (node != null)
					{
						XAttribute controlXType = node.Attribute("Type");
						if (controlXType != null)
						{
							// We take the Control Serializer configured as a custom Attribute in the .cs class
							// Get Type for the passes UIElements
							RFComponentSerializerProviderAttribute controlXTypeSerializerAttribute =
							  RFComponentSerializerProviderAttributeUtility.GetAttribute(RFTypeResolver.GetType(controlXType.Value, false));


							// Create the UIElementInstance
							// We use this from the AttributeSerializer but custom deserialization is responsibility of the client, 
							// so do NOT do things like Item.Data = new Item(data) as Item;
							// A navigator.NavigateToRow(something) would be more suitable for the rf controls
							if (controlXTypeSerializerAttribute != null)
							{
								UIElement element = controlXTypeSerializerAttribute.Serializer.Deserialize(node) as UIElement;
								if (element != null)
								{
									FooterItemsZIndexDictionary.Add(element, (int)element.GetValue(Panel.ZIndexProperty));
									view.FooterItems.Add(element);
								}
							}
						}
					}
				}
				catch (RFException ex)
				{
					RFLogger.LogError(ex);
				}
			}

			XAttribute heightAttr = footerContainerElement.Attribute("Height");
			if (heightAttr != null)
			{
				double height;
				double.TryParse(heightAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out height);
				if ((height > 0) && (view.ViewParts != null) && (view.ViewParts.Footer != null))
				{
					// The footer height follows the same rule as the header height.
					view.ViewParts.Footer.Height = height;
					if (view.FooterAreaContainer != null)
					{
						view.FooterAreaContainer.Height = height;
					}
				}
			}
		}

		/// <summary>
		/// Clears RF control collection from loaded view.
		/// </summary>
		/// <param name="collection">Collection to remove RFControls from.</param>
		public static void ClearIRFControls(UIElementCollection collection)
		{
			// Matches are collected first and removed afterwards, because removing from a
			// UIElementCollection while enumerating it invalidates the enumerator.
			var removableObjects = new System.Collections.ArrayList();
			foreach(object item in collection)
			{
				if(item is UIElement && item is IRFControl)
				{
					removableObjects.Add(item);
				}
			}
			foreach(var item in removableObjects)
			{
				collection.Remove(item as UIElement);
			}
		}

		private static string SerailiseDataUsingBinary(object dataToSerialise)
		{
			try
			{
				var bf = new BinaryFormatter();
				var ms = new MemoryStream();
				bf.Serialize(ms, dataToSerialise);
				// Base64 keeps the binary payload valid as XML text content.
				return Convert.ToBase64String(ms.ToArray());
			}
			catch(System.Runtime.Serialization.SerializationException ex)
			{
				RFLogger.LogError(ex);
				return string.Empty;
			}
		}

		#region Serialization/Deserialization UIElement from container methods

		/// <summary>
		/// Clones header page container from RFView.
		/// </summary>
		/// <param name="rfView">Source view to clone.</param>
		/// <param name="serializedObject">Serialized info (passed to avoid deserializing each time from rf view).</param>
		/// <returns>Cloned header container as Grid.</returns>
		public static Grid CloneHeaderContainer(RFViewBase rfView, ref XElement serializedObject)
		{
			// The clone is a serialize/deserialize round trip, which yields new element instances.
			// A WPF element can have only one parent, so the view's own items could not be added
			// to this Grid.
			var grid = new Grid();

			// Passing the same variable on later calls reuses the first serialization. Changes
			// made to the view after that are not seen until the caller sets the variable back to
			// null.
			if (serializedObject == null)
			{
				serializedObject = SerializeHeaderComponents(rfView);
			}

			if (serializedObject != null)
			{
				IEnumerable<UIElement> headerItems = DeserializeHeaderComponents(serializedObject);
				if (headerItems != null)
				{
				  foreach (UIElement item in headerItems)
				  {
				    // Null entries from the deserializer are logged and skipped.
				    if (item == null)
				    {
				      _logger.Warning("\"Cloned header items contains null value.\" at {0}", new StackTrace().GetFrame(0).GetMethod());
				    }
				    else
				    {
				      grid.Children.Add(item);	
				    }
				  }
				}
			  // The saved height applies only when positive, so a saved "0" leaves the Grid at
			  // automatic height.
			  var heightAttr = serializedObject.Attribute("Height");
				if (heightAttr != null)
				{
					double height;
					double.TryParse(heightAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out height);
					if (height > 0)
					{
						grid.Height = height;
					}
				}
			}
			return grid;
		}

		/// <summary>
		/// Clones list of UIElement controls that suppose to be in body page container as referenced.
		/// </summary>
		/// <param name="rfView">Source view to clone.</param>
		/// <returns>List of UI components.</returns>
		public static IEnumerable<UIElement> CloneBodyItems(RFViewBase rfView)
		{
			var listOfBodyItems = new List<UIElement>();

			// This always serializes afresh, with no cache argument as for header and footer.
			XElement serializedObject = SerializeBodyComponents(rfView);
			if (serializedObject != null)
			{
				IEnumerable<UIElement> bodyItems = DeserializeBodyComponents(serializedObject);
				if (bodyItems != null)
				{
					// Null entries from the deserializer are copied through, so callers must
					// expect them.
					listOfBodyItems.AddRange(bodyItems);
				}
			}

			return listOfBodyItems;
		}

		/// <summary>
		/// Clones footer page container from RFView.
		/// </summary>
		/// <param name="rfView">Source view to clone.</param>
		/// <param name="serializedObject">Serialized info (passed to avoid deserializing each time from rf view).</param>
		/// <returns>Cloned header footer as Grid.</returns>
		public static Grid CloneFooterContainer(RFViewBase rfView, ref XElement serializedObject)
		{
			var grid = new Grid();

			if (serializedObject == null)
			{
				// The caching contract is the same as in CloneHeaderContainer.
				serializedObject = SerializeFooterComponents(rfView);
			}

			if (serializedObject != null)
			{
				IEnumerable<UIElement> footerItems = DesirializeFooterComponents(serializedObject);

				if (footerItems != null)
				{
					foreach (UIElement item in footerItems)
					{
						if (item == null)
						{
							_logger.Warning("\"Cloned footer items contains null value.\" at {0}", new StackTrace().GetFrame(0).GetMethod());
						}
						else
						{
							grid.Children.Add(item);
						}
					}
				}

				var heightAttr = serializedObject.Attribute("Height");
				if (heightAttr != null)
				{
					double height;
					double.TryParse(heightAttr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out height);
					if (height > 0)
					{
						grid.Height = height;
					}
				}
			}
			return grid;
		}

		/// <summary>
		/// Serializes complete header page container from RFView.
		/// </summary>
		/// <param name="rfView">RFView that container is serialized from.</param>
		/// <returns>Serialized container.</returns>
		public static XElement SerializeHeaderComponents(RFViewBase rfView)
		{
			// A null view returns null, which the clone methods treat as nothing to clone.
			if (rfView != null)
			{
				return SerializeUIElements("HeaderDef", rfView.HeaderAreaContainer,
					rfView.HeaderItems.OfType<IRFControl>().Cast<UIElement>().ToList());
			}
			return null;
		}

		/// <summary>
		/// Serializes body page container from RFView.
		/// </summary>
		/// <param name="rfView">RFView that container is serialized from.</param>
		/// <returns>Serialized container.</returns>
		public static XElement SerializeBodyComponents(RFViewBase rfView)
		{
			if (rfView != null)
			{
				return SerializeUIElements("BodyDef", rfView.BodyAreaContainer,
														rfView.BodyItems.OfType<IRFControl>().Cast<UIElement>().ToList());
			}
			return null;
		}

		/// <summary>
		/// Serializes footer page container from RFView.
		/// </summary>
		/// <param name="rfView">RFView that container is serialized from.</param>
		/// <returns>Serialized container.</returns>
		public static XElement SerializeFooterComponents(RFViewBase rfView)
		{
			if (rfView != null)
			{
				return SerializeUIElements("FooterDef", rfView.FooterAreaContainer,
														rfView.FooterItems.OfType<IRFControl>().Cast<UIElement>().ToList());
			}
			return null;
		}

		/// <summary>
		/// Deserializes serialized object (container) to a list of UIElements.
		/// </summary>
		/// <param name="headerSerializedData">Xml control content that will be deserialized back to UIElements.</param>
		/// <returns>List of UIElements found in serialized object.</returns>
		public static IEnumerable<UIElement> DeserializeHeaderComponents(XElement headerSerializedData)
		{
			// Unlike LoadHeaderItems, this clears nothing and records no z-index. The caller
			// places the result.
			var listOfControls = new List<UIElement>();

			foreach (var node in headerSerializedData.Elements("RFControlDef"))
			{
				try
				{
					if (node != null)
					{
						XAttribute controlXType = node.Attribute("Type");
						if (controlXType != null)
						{
							// We take the Control Serializer configured as a custom Attribute in the .cs class
							// Get Type for the passes UIElements
							RFComponentSerializerProviderAttribute controlXTypeSerializerAttribute =
							  RFComponentSerializerProviderAttributeUtility.GetAttribute(RFTypeResolver.GetType(controlXType.Value, false));


							// Create the UIElementInstance
							// We use this from the AttributeSerializer but custom deserialization is responsibility of the client, 
							// so do NOT do things like Item.Data = new Item(data) as Item;
							// A navigator.NavigateToRow(something) would be more suitable for the rf controls
							if (controlXTypeSerializerAttribute != null)
							{
								// The entry is added even when null, that is, when the
								// deserializer returned something other than a UIElement, so
								// callers have to filter.
								var el = controlXTypeSerializerAttribute.Serializer.Deserialize(node) as UIElement;
								listOfControls.Add(el);
							}
						}
					}
				}
				catch (RFException ex)
				{
					RFLogger.LogError(ex);
				}
			}
			return listOfControls;
		}

		/// <summary>
		/// Deserializes serialized object (container) to a list of UIElements.
		/// </summary>
		/// <param name="bodySerializedData">Xml control content that will be deserialized back to UIElements.</param>
		/// <returns>List of UIElements found in serialized object.</returns>
		public static IEnumerable<UIElement> DeserializeBodyComponents(XElement bodySerializedData)
		{
			var listOfControls = new List<UIElement>();

			foreach (var node in bodySerializedData.Elements("RFControlDef"))
			{
				try
				{
					if (node != null)
					{
						XAttribute controlXType = node.Attribute("Type");
						if (controlXType != null)
						{
							// We take the Control Serializer configured as a custom Attribute in the .cs class
							// Get Type for the passes UIElements
							RFComponentSerializerProviderAttribute controlXTypeSerializerAttribute =
							  RFComponentSerializerProviderAttributeUtility.GetAttribute(RFTypeResolver.GetType(controlXType.Value, false));


							// Create the UIElementInstance
							// We use this from the AttributeSerializer but custom deserialization is responsibility of the client, 
							// so do NOT do things like Item.Data = new Item(data) as Item;
							// A navigator.NavigateToRow(something) would be more suitable for the rf controls
							if (controlXTypeSerializerAttribute != null)
							{
								var el = controlXTypeSerializerAttribute.Serializer.Deserialize(node) as UIElement;
								// Null entries are kept, as in DeserializeHeaderComponents.
								listOfControls.Add(el);
							}
						}
					}
				}
				catch (RFException ex)
				{
					RFLogger.LogError(ex);
				}
			}

			return listOfControls;
		}

		/// <summary>
		/// Deserializes serialized object (container) to a list of UIElements.
		/// </summary>
		/// <param name="footerSerializedData">Xml control content that will be deserialized back to UIElements.</param>
		/// <returns>List of UIElements found in serialized object.</returns>
		public static IEnumerable<UIElement> DesirializeFooterComponents(XElement footerSerializedData)
		{
			var listOfControls = new List<UIElement>();

			foreach (var node in footerSerializedData.Elements("RFControlDef"))
			{
				try
				{
					if (node != null)
					{
						XAttribute controlXType = node.Attribute("Type");
						if (controlXType != null)
						{
							// We take the Control Serializer configured as a custom Attribute in the .cs class
							// Get Type for the passes UIElements
							RFComponentSerializerProviderAttribute controlXTypeSerializerAttribute =
							  RFComponentSerializerProviderAttributeUtility.GetAttribute(RFTypeResolver.GetType(controlXType.Value, false));


							// Create the UIElementInstance
							// We use this from the AttributeSerializer but custom deserialization is responsibility of the client, 
							// so do NOT do things like Item.Data = new Item(data) as Item;
							// A navigator.NavigateToRow(something) would be more suitable for the rf controls
							if (controlXTypeSerializerAttribute != null)
							{
								var el = controlXTypeSerializerAttribute.Serializer.Deserialize(node) as UIElement;
								// Null entries are kept, as in DeserializeHeaderComponents.
								listOfControls.Add(el);
							}
						}
					}
				}
				catch (RFException ex)
				{
					RFLogger.LogError(ex);
				}
			}

			return listOfControls;
		} 
		#endregion

		/// <summary>
		/// Serializes UI elements that are passed.
		/// </summary>
		/// <param name="containerNodeName">containerNode Name</param>
		/// <param name="container">The container that contains UIElements.</param>
		/// <param name="designerItems">The enumeration of UIElements to serialize.</param>
		/// <returns>Serialized data as an XElement object.</returns>
		private static XElement SerializeUIElements(string containerNodeName, ContentControl container, IEnumerable<UIElement> designerItems)
		{
			var xContainer = new XElement(containerNodeName);

			// Without a container no Height attribute is written, and the load methods then leave
			// that area's height unchanged.
			if (container != null)
			{
				// ActualHeight is the rendered size. For example, a header laid out at 96.5 writes
				// Height="96.5", while an area that was never laid out writes 0.
				var heightAttrib = new XAttribute("Height", container.ActualHeight);
				xContainer.Add(heightAttrib);
			}

			foreach (var designerItem in designerItems)
			{
				if (designerItem is IRFControl)
				{
					// Items whose type has no serializer attribute are left out of the file
					// without notice.
					var controlSerializerAttribute = RFComponentSerializerProviderAttributeUtility.GetAttribute(designerItem as IRFControl);
					if (controlSerializerAttribute != null)
					{
						XElement serializedElement = controlSerializerAttribute.Serializer.Serialize(designerItem as IRFControl);
						xContainer.Add(serializedElement);
					}
				}
			}

			return xContainer;
		}
	}
}
