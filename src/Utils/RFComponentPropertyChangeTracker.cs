/*
 * Routes changes and coercions of type T's dependency properties to supplied callbacks by
 * overriding each property's metadata for T. Register covers the public static DependencyProperty
 * fields of T. Given a stop type, it also covers those of each base type up to and including that
 * type. RegisterProperty does the same for a single property. AddPropertyChangedHandler instead
 * uses reflection to attach a shared static handler to a named CLR event on a target, built for
 * the event's argument type. Metadata overrides apply per type, so these calls affect every
 * instance of T.
 */
using System;
using System.Reflection;
using System.Windows;

namespace VALNEVIK.Brivodex.RF.Core.Presentation.Utils
{
    public class RFComponentPropertyChangeTracker<T> where T : DependencyObject
    {
        /// <summary>
        /// Because this class is nested in the generic class, each closed form pairs one T with one
        /// argument type, which gives AddPropertyChangedHandler a static method whose second
        /// parameter matches the event's arguments.
        /// </summary>
        class RFEventHandlersProvider<EvtArgs> where EvtArgs : EventArgs
        {
            public static void GenericHandler( object target , EvtArgs args )
            {
                   OnEventNotifcation( target , args );
            }
        }

        public static void Register( Type searchUpToParent )
        {
            Register( searchUpToParent , OnPropertyChanged );
        }


        public static void Register( Type searchUpToParent , PropertyChangedCallback propertyChangeCallback )
        {
            Register( searchUpToParent , propertyChangeCallback , null );
        }
        public static void Register( Type searchUpToParent,PropertyChangedCallback propertyChangeCallback , CoerceValueCallback coerceValueCallback )
        {           
            Type ancestorType = typeof( T );
            // Example: if T derives from B, which derives from Control, and the stop type is B,
            // the fields of T and then of B are processed. A stop type that is not an ancestor
            // lets the walk run on to Object, after which BaseType is null.
            if ( searchUpToParent != null )
            {
                while ( ancestorType != null )
                {
                    RegisterProps( ancestorType , propertyChangeCallback , coerceValueCallback );
                    if ( ancestorType == searchUpToParent )
                        ancestorType = null;
                    else
                        ancestorType = ancestorType.BaseType;
                }
            }
            else
            {
                //the Child type is registers itself only
                RegisterProps( ancestorType , propertyChangeCallback , coerceValueCallback );
            }
        }

        public static void RegisterProperty( DependencyProperty property )
        {
            RegisterProperty( property , OnPropertyChanged );
        }

        public static void RegisterProperty( DependencyProperty property , PropertyChangedCallback propertyChangeCallback )
        {
            RegisterProperty( property, propertyChangeCallback, null );
        }
        /// <summary>
        /// Read-only properties are skipped because their metadata can only be overridden through
        /// their key.
        /// </summary>
        public static void RegisterProperty( DependencyProperty property, PropertyChangedCallback propertyChangeCallback, CoerceValueCallback coerceValueCallback )
        {
            if ( property != null && !property.ReadOnly )
                property.OverrideMetadata( typeof( T ) , new FrameworkPropertyMetadata( propertyChangeCallback, coerceValueCallback ) );
              
        }

        /// <summary>
        /// Add PropertyChanged event Handler for the supplied target.
        /// </summary>
        /// <typeparam name="EvtArgs"></typeparam>
        /// <param name="target"></param>
        /// <param name="eventName"></param>
        public static void AddPropertyChangedHandler<EvtArgs>( object target , string eventName ) where EvtArgs : EventArgs
        {
            try
            {                
                // Only public events of T are found; an unknown name gives null and the method
                // does nothing.
                EventInfo eventInfo = typeof( T ).GetEvent( eventName );
                if ( eventInfo != null )
                {
                    MethodInfo eventHandler = typeof( RFEventHandlersProvider<EvtArgs> ).GetMethod( "GenericHandler" );
                    // CreateDelegate fails when the event's handler type cannot bind to a method
                    // taking (object, EvtArgs); the exception is passed on to the caller.
                    Delegate delegateToTarget = Delegate.CreateDelegate( eventInfo.EventHandlerType , eventHandler );
                    eventInfo.AddEventHandler( target , delegateToTarget );
                }
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        /// <summary>
        /// Registers all the provided property's for notificaton of change
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="propertyChangeCallback"></param>
        private static void RegisterProps( Type tp , PropertyChangedCallback propertyChangeCallback , CoerceValueCallback coerceValueCallback )
        {
            // GetFields without flags returns only the public fields, and not static fields
            // inherited from base types, so Register must walk the base types to reach their
            // properties.
            FieldInfo[] fields = tp.GetFields();
            foreach ( FieldInfo info in fields )
            {
                if ( info.IsStatic && info.FieldType == typeof( DependencyProperty ) )
                {
                    var property = info.GetValue( null ) as DependencyProperty;
                    if ( property != null && !property.ReadOnly )
                    {
                        try
                        {
                            // OverrideMetadata throws if metadata for this property is already
                            // registered for T, for example when Register runs twice for the same
                            // T; the error is passed on and the remaining fields are not
                            // processed.
                            property.OverrideMetadata( typeof( T ) , new FrameworkPropertyMetadata( propertyChangeCallback , coerceValueCallback ) );
                        }
                        catch ( Exception ex )
                        {
                            throw ex;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// the dependecy property change callback 
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="args"></param>
        private static void OnPropertyChanged( DependencyObject obj , DependencyPropertyChangedEventArgs args )
        {
        }

        /// <summary>
        /// Returns the value unchanged. The overloads without a coercion do not pass it, since a
        /// coercion given to OverrideMetadata replaces the base type's.
        /// </summary>
        private static object OnCoerceValue( DependencyObject dObj , object obj )
        {                        
            return obj;           
        }


        /// <summary>
        /// General event handler dispatch to call all handlers.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="args"></param>
        private static void OnEventNotifcation( object target , EventArgs args )
        {
        }
    }
}
