namespace BraleMex.ArcGIS.WebTiledLayerExtension
{
    /// <summary>
    /// This class represents one Layer in the Combobox of AddWebTiledLayerForm.
    /// </summary>
    public class LayerListElement
    {
        #region private variables
        /// <summary>
        /// The name of the layer.
        /// </summary>
        private string layerName;

        /// <summary>
        /// The identifier of the layer.
        /// </summary>
        private string layerIdentifier;
        #endregion

        #region public properties
        /// <summary>
        /// The name of the layer.
        /// </summary>
        public string LayerName
        {
            get {return this.layerName;}
            set { this.layerName = value; }
        }

        /// <summary>
        /// The identifier of the layer.
        /// </summary>
        public string LayerIdentifier
        {
            get { return this.layerIdentifier; }
            set { this.layerIdentifier = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Initializes the Layer in Combobox.
        /// </summary>
        /// <param name="layerName">The name of the layer.</param>
        /// <param name="layerIdentifier">The identifier of the layer.</param>
        public LayerListElement(string layerName, string layerIdentifier)
        {
            this.layerName = layerName;
            this.layerIdentifier = layerIdentifier;
        }
        #endregion

        #region overraiding method
        /// <summary>
        /// the visible string of the layer in the combobox is generated here.
        /// </summary>
        /// <returns>the visiable string of this layer in the combobox.</returns>
        public override string ToString()
        {
            // The combo box shows entries through ToString, so only the title is visible.
            return this.layerName;
        }
        #endregion
    }
}
