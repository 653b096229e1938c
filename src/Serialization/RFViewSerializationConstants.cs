/*
 * Node and attribute name strings, shared so that code writing and code reading a serialized
 * report view use identical names. Changing a value stops saved data that uses the old name from
 * matching.
 */
namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    public static class RFViewSerializationConstants
    {
        /// <summary>
        /// Being const, these strings are copied into each calling assembly at compile time, so a
        /// changed value takes effect there only after that assembly is rebuilt.
        /// </summary>
        public const string ROOT_NODE = "RFRoot";
        public const string VIEW_CONTAINER_NODE = "ViewDef";
        public const string HEADER_CONTAINER_NODE = "HeaderDef";
        public const string BODY_CONTAINER_NODE = "BodyDef";
        public const string FOOTER_CONTAINER_NODE = "FooterDef";
        public const string RF_CONTROL_NODE = "RFControlDef";
        public const string RF_WATERMARK_NODE = "RFWatermark";
        public const string RF_WATERMARK_PICTURE_NODE = "PictureWatermark";
        public const string RF_WATERMARK_IMAGE_DATA_NODE = "WatermarkImage";
        public const string RF_WATERMARK_OPACITY_NODE = "Opacity";
        public const string VIEW_MODEL_TYPE_NODE = "ViewModelType";
        public const string PAGE_COLOUR_NODE = "PageColor";
        public const string TYPE_NODE = "Type";
        public const string DATA_PARAMS_NODE = "DataParameters";
        public const string WORKSPACE_VIEWMODEL_NODE = "WorkspaceViewModel";
        public const string WORKSPACE_NAME_NODE = "WorkspaceName";
        public const string WORKSPACE_DESCRIPTION_NODE = "WorkspaceDescription";
        public const string PAGE_SIZE_NODE = "PageSize";
        public const string PAGE_SIZE_NAME_ATTRIBUTE = "PageSizeName";
        public const string PAGE_SIZE_HEIGHT_ATTRIBUTE = "PageSizeHeight";
        public const string PAGE_SIZE_WIDTH_ATTRIBUTE = "PageSizeWidth";
        public const string PAGE_ORIENTATION_NODE = "PageOrientation";
        public const string PAGE_MARGIN_NODE = "PageMargin";
        public const string REPORT_TYPE = "ReportType";
        public const string REPORT_EXCEL_TEMPLATE_NAME = "ExcelTemplateName";

        /// <summary>
        /// Names from here on use PascalCase rather than upper snake case. Only the string values,
        /// never the constant names, appear in serialized data.
        /// </summary>
        public const string HeightAttribute = "Height";
        public const string WidthAttribute = "Width";

        public const string MarginTopAttribute = "MarginTop";
        public const string MarginLeftAttribute = "MarginLeft";
        public const string MarginBottomAttribute = "MarginBottom";
        public const string MarginRightAttribute = "MarginRight";

        public const string StrokeAttribute = "Stroke";
        public const string StrokeThicknessAttribute = "StrokeThickness";
        public const string ZIndexAttibute = "ZIndex";

    }
}
