/*
 * Carries an installation ID and an optional ServerResource to and from XML, using
 * ErrorInstallationIDValue (uint.MaxValue) to mean no ID: ToXElement leaves out the InstallationID
 * child for that value and the ServerResource child when it is null.
 */
using System;
using System.Xml.Linq;
using System.Diagnostics;
using BranoZa.Common.ServerResources;

namespace BranoZa.Common
{
    public class InstallationInfoResponse
    {
        public const uint ErrorInstallationIDValue = 0xffffffff;

        public uint InstallationID { get; set; }
        public ServerResource ServerResource { get; set; }

        public InstallationInfoResponse()
        {
            this.InstallationID = ErrorInstallationIDValue;
        }

        /// <summary>
        /// Unlike the parameterless constructor this one does not set the error value first, so an
        /// element without a parsable InstallationID leaves the ID at 0.
        /// </summary>
        public InstallationInfoResponse( XElement element )
        {
            this.Load( element );
        }

        public void Load( XElement element )
        {
            uint id;
            // The current ID is kept when the child is missing or does not parse.
            if( XmlLinqHelper.TryParseUintValue( element, "InstallationID", out id ) )
            {
                this.InstallationID = id;
            }

            var serverElement = element.Element( "ServerResource" );
            if( serverElement != null )
            {
                // An existing ServerResource is reused and loaded into, not replaced.
                if( this.ServerResource == null )
                {
                    this.ServerResource = new ServerResource();
                }
                this.ServerResource.Load( serverElement );
            }
        }

        public XElement ToXElement()
        {
            XElement element = new XElement( "InstallationInfoResponse" );
            if( this.InstallationID != ErrorInstallationIDValue )
            {
                element.Add(new XElement( "InstallationID", this.InstallationID ) );
            }

            if( this.ServerResource != null )
            {
                element.Add( this.ServerResource.ToElement() );
            }
            return element;
        }

        public static InstallationInfoResponse Create( XElement element )
        {
            InstallationInfoResponse info = null;
            try
            {
                // Any exception thrown while loading is traced and turned into a null result.
                info = new InstallationInfoResponse( element );
            }
            catch( Exception ex )
            {
                Trace.WriteLine( ex );
                info = null;
            }
            return info;
        }    
    }
}
