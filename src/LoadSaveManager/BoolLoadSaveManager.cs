using ESRI.ArcGIS.esriSystem;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager
{
    /// <summary>
    /// This class represents the Load/Save-Stream-Management for the WebTiledLayerExtension for only bool values!
    /// </summary>
    public class BoolLoadSaveManager : ObjectLoadSaveManager
    {
        #region public properties
        /// <summary>
        /// The current bool value!
        /// </summary>
        public new bool Value
        {
            // Stored as a string. Only "1" reads as true; any other stored text reads as false.
            // Reading before a value is set or loaded throws, because value is null.
            get 
            {
                if (this.value.ToString() == "1")
                    return true;
                else
                    return false;
            }
            set 
            {
                if (value)
                    this.value = "1";
                else
                    this.value = "2";
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes nothing!
        /// </summary>
        protected BoolLoadSaveManager()
        {
        }
        
        /// <summary>
        /// Initializes the variant stream to read or write the bool values.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the bool values.</param>
        public BoolLoadSaveManager(IVariantStream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Initializes the variant stream to read or write the bool values and the bool value itself.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the bool values.</param>
        /// <param name="value">the bool value itself.</param>
        public BoolLoadSaveManager(IVariantStream stream, bool value)
        {
            // A stored value of false is written here as "0". It still reads back as false, since
            // only "1" counts as true.
            this.stream = stream;
            if (value)
                this.value = "1";
            else
                this.value = "0";
        }
        #endregion
    }
}
