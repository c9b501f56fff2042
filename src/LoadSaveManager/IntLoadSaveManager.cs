using System;
using ESRI.ArcGIS.esriSystem;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager
{
    /// <summary>
    /// This class represents the Load/Save-Stream-Management for the WebTiledLayerExtension for only integer values!
    /// </summary>
    public class IntLoadSaveManager : ObjectLoadSaveManager
    {
        #region public properties
        /// <summary>
        /// The current integer value!
        /// </summary>
        public new int Value
        {
            get 
            {
                return Convert.ToInt32(this.value.ToString(), 10);
            }
            set 
            {
                base.Value = value.ToString();
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes nothing!
        /// </summary>
        protected IntLoadSaveManager()
        {
        }

        /// <summary>
        /// Initializes the variant stream to read or write the integer values.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the integer values.</param>
        public IntLoadSaveManager(IVariantStream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Initializes the variant stream to read or write the integer values and the integer value itself.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the integer values.</param>
        /// <param name="value">the integer value itself.</param>
        public IntLoadSaveManager(IVariantStream stream, int value)
            : base(stream)
        {
            this.value = value.ToString();
        }
        #endregion
    }
}
