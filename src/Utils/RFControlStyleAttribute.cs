/*
 * Marks a control type with the location of its style resources, as a URI that is either given
 * directly or built from a component path.
 */
using System;
using System.IO;
using VALNEVIK.Brivodex.RF.API.Core.Exceptions;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    /// <summary>
    /// Represents attribute encapsulating style for RF  control.
    /// </summary>
    public class RFControlStyleAttribute : Attribute
    {
        public RFControlStyleAttribute( string styleResourceDirectoryPath )
        {
            BuildUri( styleResourceDirectoryPath );
        }
        public RFControlStyleAttribute( Uri styleResourceDirectoryPath )
        {
            StyleResourceDirectoryPath = styleResourceDirectoryPath;
        }
        public Uri StyleResourceDirectoryPath { get; private set; }

        private void BuildUri( string path )
        {
            try
            {
                // The assembly name comes from the module that holds the attribute's own type, not
                // the control's. Example: module Abc.dll and path Styles/Box.xaml give
                // /Abc;component/Styles/Box.xaml.
                var dllPath = Path.GetFileNameWithoutExtension(GetType().Assembly.ManifestModule.FullyQualifiedName);
                var resourcedllPath = String.Format("/{0};component/{1}",dllPath,path);

                StyleResourceDirectoryPath = new Uri(resourcedllPath, UriKind.Relative);
            }
            catch ( RFException ex )
            {
                // Only RFException is caught here, leaving the property null; any other exception
                // propagates.
                RFLogger.LogError( ex );
            }
        }

    }
}
