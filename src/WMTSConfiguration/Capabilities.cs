/*
 * Turns a WMTS capabilities string into an object tree. Load parses the text, takes the root
 * element and has five parts each look up their own child of that root, in a fixed order from
 * service identification to the service metadata address. Each part is replaced by a new instance
 * just before it loads, and the first part that returns false ends the load. The constructor fills
 * every part, so the properties are not null before Load runs.
 */
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// A whole WMTS capabilities document: service identification, provider, operations, contents
    /// and the service metadata address.
    /// </summary>
    public class Capabilities
    {
        #region Public Properties
        private ServiceIdentification ceServiceIdentification;
        public ServiceIdentification CEServiceIdentification
        {
            get
            {
                return ceServiceIdentification;
            }
            set
            {
                ceServiceIdentification = value;
            }
        }
        private ServiceProvider ceServiceProvider;
        public ServiceProvider CEServiceProvider
        {
            get
            {
                return ceServiceProvider;
            }
            set
            {
                ceServiceProvider = value;
            }
        }
        private OperationsMetadata ceOperationsMetadata;
        public OperationsMetadata CEOperationsMetadata
        {
            get
            {
                return ceOperationsMetadata;
            }
            set
            {
                ceOperationsMetadata = value;
            }
        }
        private Contents ceContents;
        public Contents CEContents
        {
            get
            {
                return ceContents;
            }
            set
            {
                ceContents = value;
            }
        }
        private ServiceMetadataURL ceServiceMetadataURL;
        public ServiceMetadataURL CEServiceMetadataURL
        {
            get
            {
                return ceServiceMetadataURL;
            }
            set
            {
                ceServiceMetadataURL = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Every part exists from the start, so a caller can read nested properties of an object
        /// that was never loaded.
        /// </summary>
        public Capabilities()
        {
            ceServiceIdentification = new ServiceIdentification();
            ceServiceProvider = new ServiceProvider();
            ceOperationsMetadata = new OperationsMetadata();
            ceContents = new Contents();
            ceServiceMetadataURL = new ServiceMetadataURL();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the capabilities text, so malformed XML throws. Returns false when a part fails
        /// to load; the parts after it keep their earlier values.
        /// </summary>
        public bool Load(string capabilitiesText)
        {
            // XDocument.Parse throws on malformed text, including text with no root element, so
            // Root is not null past this line. The parts get the root rather than the document and
            // search its direct children.
            XElement rootElement = XDocument.Parse(capabilitiesText).Root;

            {
                #region CEServiceIdentification Element
                ceServiceIdentification = new ServiceIdentification();
                if (!ceServiceIdentification.Load(rootElement))
                    return false;
                #endregion
            }
            {
                #region CEServiceProvider Element
                ceServiceProvider = new ServiceProvider();
                if (!ceServiceProvider.Load(rootElement))
                    return false;
                #endregion
            }
            {
                #region CEOperationsMetadata Element
                ceOperationsMetadata = new OperationsMetadata();
                if (!ceOperationsMetadata.Load(rootElement))
                    return false;
                #endregion
            }
            {
                #region CEContents Element
                // A new Contents matters here because Contents.Load appends layers to its current
                // list. Loading into the old instance would repeat the layers of an earlier load.
                ceContents = new Contents();
                if (!ceContents.Load(rootElement))
                    return false;
                #endregion
            }
            {
                #region CEServiceMetadataURL Element
                ceServiceMetadataURL = new ServiceMetadataURL();
                if (!ceServiceMetadataURL.Load(rootElement))
                    return false;
                #endregion
            }

            // Reached only when all five parts loaded.
            return true;
        }

        #endregion
    }
}
