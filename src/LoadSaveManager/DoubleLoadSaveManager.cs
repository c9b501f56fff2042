using System;
using ESRI.ArcGIS.esriSystem;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.LoadSaveManager
{
    /// <summary>
    /// This class represents the Load/Save-Stream-Management for the WebTiledLayerExtension for only double values!
    /// </summary>
    public class DoubleLoadSaveManager : ObjectLoadSaveManager
    {
        #region public properties
        /// <summary>
        /// The current double value!
        /// </summary>
        public new double Value
        {
            get
            {
                if (this.value.ToString() == "NaN")
                    return Double.NaN;

                // Probes the current culture. If "12,5" parses as 12.5, the comma is the decimal
                // separator, so any '.' is turned into ','; otherwise any ',' is turned into '.'.
                // This lets "3.5" and "3,5" both load under either culture.
                char decChar = ',';
                char groupChar = '.';

                if (Convert.ToDouble("12,5") != 12.5)
                {
                    decChar = '.';
                    groupChar = ',';
                }

                return Convert.ToDouble(this.value.ToString().Replace(groupChar, decChar));
            }
            set 
            {
                if (double.IsNaN(value))
                    this.value = "NaN";
                else
                    this.value = value.ToString();
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes nothing!
        /// </summary>
        protected DoubleLoadSaveManager()
        {
        }
        
        /// <summary>
        /// Initializes the variant stream to read or write the double values.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the double values.</param>
        public DoubleLoadSaveManager(IVariantStream stream)
            : base(stream)
        {
        }

        /// <summary>
        /// Initializes the variant stream to read or write the double values and the double value itself.
        /// </summary>
        /// <param name="stream">the variant stream to read or write the double values.</param>
        /// <param name="value">the double value itself.</param>
        public DoubleLoadSaveManager(IVariantStream stream, double value)
        {
            this.stream = stream;
            if (double.IsNaN(value))
                this.value = "NaN";
            else
                this.value = value.ToString();
        }
        #endregion
    }
}
