using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Components;
using VALNEVIK.Brivodex.RF.API.Core.Presentation.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    /// <summary>
    /// Maps each control type in this assembly to the resource dictionary holding its style, built
    /// once when the type is first used.
    /// </summary>
    internal static class ResourcesFactory
    {
        private static readonly Dictionary<Type, Uri> resourceDirectories;

        static ResourcesFactory()
        {
            resourceDirectories = new Dictionary<Type, Uri>();
            BuildResourcesPathDictionary();
        }

        /// <summary>
        /// Return <see cref="Style"/> geniric object from resource file  based on the <see cref="Type"/> (i.e The prefered key)
        /// </summary>
        /// <param name="controlType"></param>
        /// <returns></returns>
        public static Style GetStyle( Type controlType )
        {
            Style style = null;
            try
            {
                // A type with no entry gives a null path, and loading that dictionary throws,
                // which the catch logs before returning null.
                Uri stylePath = GetResourcesPath( controlType );
                var uResources = new ResourceDictionary { Source = stylePath };
                var generalKey = string.Format( "{0}.Style" , controlType.Name );
                if ( uResources.Contains( controlType ) )
                {
                    style = uResources[ controlType ] as Style;
                }
                else if ( uResources.Contains( generalKey ) )
                {
                    style = uResources[ generalKey ] as Style;
                }
            }
            catch ( Exception ex )
            {
                RFLogger.LogError( ex );
            }
            return style;
        }

        /// <summary>
        /// Return <see cref="Style"/> geniric object from resource file for the specified RF control based on the <see cref="Type"/> of the control (i.e The prefered key)
        /// </summary>
        /// <param name="control"><see cref="IRFControl"/></param>
        /// <returns></returns>
        public static Style GetStyle( IRFControl control )
        {
            Style style = null;
            try
            {
                var controlType = control.GetType();
                Uri stylePath = GetResourcesPath( controlType );
                if ( stylePath != null )
                {
                    var uResources = new ResourceDictionary { Source = stylePath };
                    var generalKey = string.Format( "{0}.Style" , controlType.Name );
                    if ( uResources.Contains( controlType ) )
                    {
                        style = uResources[ controlType ] as Style;
                    }
                    else if ( uResources.Contains( generalKey ) )
                    {
                        style = uResources[ generalKey ] as Style;
                    }
                }
            }
            catch ( Exception e )
            {
                RFLogger.LogError( e );
            }
            return style;
        }

        /// <summary>
        /// Returns the <see cref="Uri"/> for the resource directory of the specified type
        /// </summary>
        /// <param name="uiElementType"></param>
        /// <returns></returns>
        public static Uri GetResourcesPath( Type uiElementType )
        {
            // Unregistered types return null rather than throwing.
            if ( !resourceDirectories.ContainsKey( uiElementType ) )
                return null;
            return resourceDirectories[ uiElementType ];
        }

        public static IEnumerable<Uri> GetAllResourcesPath()
        {
            return resourceDirectories.Values;
        }

        /// <summary>
        /// Build The dictionary which has assembly type as the key and the resource file as the value
        /// </summary>
        private static void BuildResourcesPathDictionary()
        {
            // Only types in this assembly that implement IRFControl directly or through a base
            // type are scanned.
            IList<Type> allTypes = typeof( ResourcesFactory ).Assembly.GetTypes()
                .Where( item => item.GetInterfaces().Contains( typeof( IRFControl ) ) )
                .ToList();
            foreach ( var type in allTypes )
            {
                var attributes = type.GetCustomAttributes( typeof( RFControlStyleAttribute ) , true );
                if ( attributes.Length > 0 )
                {
                    var attribute = attributes[ 0 ] as RFControlStyleAttribute;
                    // Add throws on a duplicate key, but each type appears only once in GetTypes,
                    // so duplicates cannot arise.
                    if ( attribute != null )
                        resourceDirectories.Add( type , attribute.StyleResourceDirectoryPath );
                }
            }
        }
    }
}
