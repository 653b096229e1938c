using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;
using VALNEVIK.Brivodex.API.Entities;
using VALNEVIK.Brivodex.RF.API.Core.Models;
using VALNEVIK.Brivodex.RF.API.Core.ViewModels;
using VALNEVIK.Brivodex.RF.API.Enums;
using VALNEVIK.Brivodex.RF.API.Reports.ViewModels;
using VALNEVIK.Brivodex.RF.Core.Presentation.Utils;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Serialization
{
    /// <summary>
    /// A class used loading workspace view definition.
    /// </summary>
    public class RFWorkspaceLoader : IRFWorkspaceLoader
    {
        /// <summary>
        /// A service context to be passed to the Workspace view model when loaded.
        /// </summary>
        private readonly IRFServiceContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="RFWorkspaceLoader"/> class.
        /// </summary>
        /// <param name="context">A service context to be passed to the Workspace view model, when loaded</param>
        public RFWorkspaceLoader(IRFServiceContext context)
        {
            _context = context;
        }

        public IRFWorkspaceViewModel WorkspaceViewModel { get; private set; }

        /// <summary>
        /// Loads and initialises the Workspace ViewModel and the user interface from the given file path.
        /// </summary>
        /// <param name="filePath">A file path containing the workspace definition</param>
        public virtual void Load(string filePath)
        {
            using (Stream stream = File.OpenRead(filePath))
            {
                Load(stream);
            }
        }

        public virtual void LoadDefinitionOnly(string filePath)
        {
            using (Stream stream = File.OpenRead(filePath))
            {
                LoadDefinitionOnly(stream);
            }
        }

        public virtual void LoadDefinitionOnly(Stream stream)
        {
            if (stream != null)
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    // ViewDef must be a direct child of the document root; First throws
                    // InvalidOperationException if none exists.
                    var view = XElement.Load(reader).Elements("ViewDef").First();

                    // Create the view model
                    LoadWorkspaceViewModel(view, false);
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Loads and initialises the Workspace ViewModel and the user interface from the given stream.
        /// </summary>
        /// <param name="stream">A Stream containing the Workspace definition</param>
        public virtual void Load(Stream stream)
        {
            if (stream == null) return;

            using (XmlReader reader = XmlReader.Create(stream))
            {
                var view = XElement.Load(reader).Elements("ViewDef").First();

                // Create the view model
                LoadWorkspaceViewModel(view, true);
                // Closing the reader leaves the stream open, because CloseInput defaults to false;
                // the second read below depends on that.
                reader.Close();
                if (WorkspaceViewModel == null) return;
                // Reset stream position and loae the view
                stream.Position = 0;
                // The document is read twice: once above for the definition and once here by the
                // view model from position 0. This needs a seekable stream.
                WorkspaceViewModel.Load(stream);
            }
        }

        public virtual void LoadFormDefinitionOnly(ICustomForm filePath)
        {
            using (MemoryStream stream = new MemoryStream(filePath.FormData.ToArray(), false))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    var view = XElement.Load(reader).Elements("ViewDef").First();

                    // Create the view model
                    LoadWorkspaceViewModel(view, false);
                    reader.Close();
                }
            }
        }

        public virtual void LoadForm(ICustomForm filePath)
        {
            using (MemoryStream stream = new MemoryStream(filePath.FormData.ToArray(), false))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    var view = XElement.Load(reader).Elements("ViewDef").First();

                    // Create the view model
                    LoadWorkspaceViewModel(view, true);
                    reader.Close();
                    if (WorkspaceViewModel == null) return;
                    // Reset stream position and loae the view
                    stream.Position = 0;
                    WorkspaceViewModel.Load(stream);
                }
            }
        }

        public virtual void LoadReportDefinitionOnly(ICustomReport filePath)
        {
            using (MemoryStream stream = new MemoryStream(filePath.ReportData.ToArray(), false))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    var view = XElement.Load(reader).Elements("ViewDef").First();

                    // Create the view model
                    LoadWorkspaceViewModel(view, false);
                    reader.Close();
                }
            }
        }

        public virtual void LoadReport(ICustomReport filePath, bool runWithNodata)
        {
            using (MemoryStream stream = new MemoryStream(filePath.ReportData.ToArray(), false))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    var view = XElement.Load(reader).Elements("ViewDef").First();

                    // Create the view model
                    if (!runWithNodata)
                    {
                        LoadWorkspaceViewModel(view, true);
                    }
                    else
                    {
                        // The no-data flag reaches the view model only through its parameter
                        // collection.
                        LoadWorkspaceViewModel(view, true, true);
                    }

                    reader.Close();
                    if (WorkspaceViewModel == null) return;
                    // Reset stream position and loae the view
                    stream.Position = 0;
                    WorkspaceViewModel.Load(stream);
                }
            }
        }

        /// <summary>
        /// Loads and initialises the Workspace ViewModel from from the view definition.
        /// </summary>
        /// <param name="viewElement">The element containing the view definition</param>
        /// <param name="fullLoadOption">Specfies the full Loading option.
        /// If true it will create the user interface too</param>
        private void LoadWorkspaceViewModel(XElement viewElement, bool fullLoadOption, bool runWithNodata = false)
        {
            // Any return before the instance is created leaves WorkspaceViewModel as a previous
            // load set it.
            if (viewElement == null) return;

            var workspaceViewModel = viewElement.Element("WorkspaceViewModel");
            if (workspaceViewModel == null) return;

            var viewModelType = workspaceViewModel.Attribute("ViewModelType");
            if (viewModelType == null || string.IsNullOrEmpty(viewModelType.Value)) return;

            // Resolved as RFViewSerializer.LoadView resolves it, so the type created here is the one
            // LoadView checks the file against; an assembly not loaded yet is loaded by its name.
            var type = RFTypeResolver.GetType(viewModelType.Value, false) ?? Type.GetType(viewModelType.Value, false);
            if (type == null) return;

            RFDataParameterCollection paramCollection = null;
            var binary = viewElement.Element("DataParameters");
            // DataParameters holds a base64 BinaryFormatter payload of the parameter collection.
            if (binary != null && !string.IsNullOrEmpty(binary.Value))
            {
                paramCollection =
                    DeserilaiseDataUsingBinay(binary.Value) as RFDataParameterCollection;
            }

            if (paramCollection != null)
            {
                // The caller's RunWithNoData always overrides whatever value was stored in the
                // file.
                paramCollection.RunWithNoData = runWithNodata;
            }
            else
            {
                paramCollection = new RFDataParameterCollection { RunWithNoData = runWithNodata };
            }

            // The type needs a constructor taking the context and the parameter collection, or
            // Activator throws. A type that is not an IRFWorkspaceViewModel yields null, and the
            // steps below then skip it.
            WorkspaceViewModel = Activator.CreateInstance(type, _context, paramCollection) as IRFWorkspaceViewModel;

            var workspaceName = workspaceViewModel.Element("WorkspaceName");
            if (workspaceName != null && !string.IsNullOrEmpty(workspaceName.Value) && WorkspaceViewModel != null)
                WorkspaceViewModel.CustomName = workspaceName.Value;

            var workspaceDescription = workspaceViewModel.Element("WorkspaceDescription");
            if (workspaceDescription != null && !string.IsNullOrEmpty(workspaceDescription.Value) && WorkspaceViewModel != null)
                WorkspaceViewModel.CustomDescription = workspaceDescription.Value;

            // Bind runs only on a full load; definition-only loads get the name and description
            // but no user interface.
            if (fullLoadOption && WorkspaceViewModel != null) WorkspaceViewModel.Bind();

            var reportWorkspaceViewModel = WorkspaceViewModel as IReportWorkspaceViewModel;
            if (reportWorkspaceViewModel != null)
            {
                var reportType = viewElement.Element("ReportType");
                // Enum.Parse is case-sensitive and throws ArgumentException on an unknown name.
                // ReportType is set after Bind, so Bind sees the default report type.
                if (reportType != null && !string.IsNullOrEmpty(reportType.Value)) reportWorkspaceViewModel.ReportType = (ReportTypes)Enum.Parse(typeof(ReportTypes), reportType.Value);

                var excelTemplateFilename = viewElement.Element("ExcelTemplateName");
                if (excelTemplateFilename != null && !string.IsNullOrEmpty(excelTemplateFilename.Value)) reportWorkspaceViewModel.ExcelTemplateFilename = excelTemplateFilename.Value;
            }
        }
        private static object DeserilaiseDataUsingBinay(string serialisedData)
        {
            try
            {
                // Bad base64 raises FormatException, which the catch below does not cover, so it
                // propagates to the caller.
                var target = Convert.FromBase64String(serialisedData);

                var fs = new MemoryStream(target);
                fs.Position = 0;
                var bf = new BinaryFormatter { Binder = new DataParametersBinder() };

                // The binder is asked for every type named in the payload before any object of
                // that type is created.
                return bf.Deserialize(fs);
            }
            catch (SerializationException ex)
            {
                // The caller treats null as no stored parameters and continues with an empty
                // collection.
                RFLogger.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Admits only what RFViewSerializer writes for the data parameters: the collection, its
        /// key comparer and entries, and plain values (Guid, DateTimeOffset, enums of loaded
        /// assemblies; primitives and strings need no binding). Any other type stops the read.
        /// </summary>
        private sealed class DataParametersBinder : SerializationBinder
        {
            /// <summary>
            /// Matching is by exact type, generic arguments included. The comparer entry is
            /// whatever concrete type the runtime uses for the default string comparer.
            /// </summary>
            private static readonly HashSet<Type> SavedTypes = new HashSet<Type>
            {
                typeof(IEqualityComparer<string>), EqualityComparer<string>.Default.GetType(), typeof(KeyValuePair<string, object>),
                typeof(KeyValuePair<string, object>[]), typeof(Guid), typeof(DateTimeOffset)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // The split name is rejoined so resolution goes through the assembly cache, which
                // matches by simple name and ignores the version written in the payload.
                var type = RFTypeResolver.GetType(typeName + ", " + assemblyName, false);
                // Subclasses of the collection and any enum from a loaded assembly are also
                // accepted.
                if (type != null && (typeof(RFDataParameterCollection).IsAssignableFrom(type) || SavedTypes.Contains(type) || type.IsEnum))
                    return type;
                // Throwing aborts the whole Deserialize call; the catch above turns it into null.
                throw new SerializationException("Data parameters cannot hold " + typeName);
            }
        }
    }
}
