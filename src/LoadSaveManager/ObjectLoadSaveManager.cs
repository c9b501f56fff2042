using System.Linq;
using ESRI.ArcGIS.esriSystem;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager
{
    /// <summary>
    /// This class represents the basic Load/Save-Stream-Management for the WebTiledLayerExtension.
    /// </summary>
    public class ObjectLoadSaveManager
    {
        /// <summary>
        /// The variant stream to read or write objects.
        /// </summary>
        protected IVariantStream stream;

        /// <summary>
        /// The current object!
        /// </summary>
        protected object value;

        #region public properties
        /// <summary>
        /// The current object!
        /// </summary>
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes nothing!
        /// </summary>
        protected ObjectLoadSaveManager()
        {
            // Without a stream, Load and Save do nothing.
            this.stream = null;
            this.value = null;
        }
        
        /// <summary>
        /// Initializes the variant stream to read or write objects.
        /// </summary>
        /// <param name="stream">the variant stream to read or write objects.</param>
        public ObjectLoadSaveManager(IVariantStream stream)
        {
            this.stream = stream;
            this.value = null;
        }

        /// <summary>
        /// Initializes the variant stream to read or write objects and an object to write or contain loaded data.
        /// </summary>
        /// <param name="stream">The variant stream to read or write objects</param>
        /// <param name="value">an object to write or to contain loaded data.</param>
        public ObjectLoadSaveManager(IVariantStream stream, object value)
        {
            this.stream = stream;
            this.value = value;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Loads the current object from the variant stream!
        /// </summary>
        public virtual void Load()
        {
            // Load replaces value with whatever the stream yields next, with no type check; the
            // typed subclasses convert on access.
            if (this.stream != null)
                this.value = this.stream.Read();
        }

        /// <summary>
        /// Saves the current object to the variant stream!
        /// </summary>
        public virtual void Save()
        {
            if (this.stream != null)
                this.stream.Write(value);
        }
        #endregion
    }
}
