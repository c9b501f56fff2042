using System;
using ESRI.ArcGIS.esriSystem;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager
{
    /// <summary>
    /// This class represents the Load/Save-Stream-Management for the WebTiledLayerExtension for only string values!
    /// </summary>
    public class StringLoadSaveManager : ObjectLoadSaveManager
    {
        #region public properties
        /// <summary>
        /// The current string value!
        /// </summary>
        public new string Value
        {
            get
            {
                return this.value == null ? null : this.value.ToString();
            }
            set
            {
                this.value = value;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes nothing!
        /// </summary>
        protected StringLoadSaveManager()
        {
        }
        
        /// <summary>
        /// Initializes the variant stream to read or write the string values.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the string values.</param>
        public StringLoadSaveManager(IVariantStream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Initializes the variant stream to read or write the string values and the string value itself.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the string values.</param>
        /// <param name="value">the string value itself.</param>
        public StringLoadSaveManager(IVariantStream stream, String value)
            : base(stream, value)
        {
        }
        #endregion
    }
}
