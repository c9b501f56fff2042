/*
 * Reads the first Contents child of the given element: one Layer per direct Layer child, in
 * document order, then the tile matrix set, which loads from the Contents element itself. A
 * missing Contents child resets both to empty and succeeds. A Layer or tile matrix set that fails
 * makes Load return false at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    /// <summary>
    /// The Contents block of a capabilities document: its layers in document order and its tile
    /// matrix set.
    /// </summary>
    public class Contents
    {
        #region Public Properties
        private List<Layer> celLayer;
        /// <summary>
        /// The getter returns a new array copy. The setter appends the given layers to the list,
        /// and null empties it.
        /// </summary>
        public Layer[] CELLayer
        {
            get
            {
                if (celLayer != null)
                    return celLayer.ToArray();
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (celLayer == null)
                        celLayer = new List<Layer>();
                    foreach (var v in value)
                        celLayer.Add(v);
                }
                else
                    celLayer = new List<Layer>();
            }
        }
        private TileMatrixSet ceTileMatrixSet;
        public TileMatrixSet CETileMatrixSet
        {
            get
            {
                return ceTileMatrixSet;
            }
            set
            {
                ceTileMatrixSet = value;
            }
        }
        #endregion

        #region Constructors

        public Contents()
        {
            celLayer = new List<Layer>();
            ceTileMatrixSet = new TileMatrixSet();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false only for a null parent or a part that fails; a missing Contents child
        /// leaves no layers and an empty tile matrix set.
        /// </summary>
        public bool Load(XElement parentElement)
        {
            if (parentElement == null)
                return false;

            XElement thisElement = null;

            try
            {
                #region Get This Element
                thisElement = (from x in parentElement.Elements()
                               where x.Name.LocalName == "Contents"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                celLayer = new List<Layer>();
                ceTileMatrixSet = new TileMatrixSet();
            }
            else
            {
                {
                    #region CELLayer Element
                    // Layers are appended to the current list, which this branch does not clear.
                    // Loading the same instance twice over a Contents with 2 Layer elements leaves
                    // 4; Capabilities.Load makes a new Contents each time.
                    var xa = from x in thisElement.Elements()
                             where x.Name.LocalName == "Layer"
                             select x;
                    foreach (var x in xa)
                    {
                        Layer ceLayer = new Layer();
                        // On failure, the layers before it stay in the list and the tile matrix
                        // set keeps its earlier value.
                        if (!ceLayer.Load(x))
                            return false;
                        celLayer.Add(ceLayer);
                    }
                    #endregion
                }
                {
                    #region CETileMatrixSet Element
                    ceTileMatrixSet = new TileMatrixSet();
                    if (!ceTileMatrixSet.Load(thisElement))
                        return false;
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
