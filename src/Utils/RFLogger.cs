/*
 * Wraps one class logger created at type initialisation; the single-argument methods skip a null
 * logger and swallow any exception from writing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Brivodex.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    public class RFLogger
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public static void LogError( Exception ex )
        {
            try

            {
                if (_logger != null)

                    _logger.ErrorException( ex );             
            }
            catch
            {                
            }
        }
        /// <summary>
        /// Has no guard, so a null logger or a failing write reaches the caller.
        /// </summary>
        public static void LogError( string message , Exception exception )
        {
            _logger.ErrorException( message , exception );
        }
        public static void LogInfo( string message )
        {
            try
            {
                if ( _logger != null )
                    _logger.Information( message );
            }
            catch
            {
            }
        }
    }
}
