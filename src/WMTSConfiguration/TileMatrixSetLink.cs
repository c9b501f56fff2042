/*
 * Reads a TileMatrixSetLink block as the list of TileMatrixSet names it refers to. Load takes the
 * first TileMatrixSetLink child of the given parent by local name. It wraps each TileMatrixSet
 * child of that element in a TileMatrixSetElement, in document order. When the block is missing,
 * the current list is left as it was, unlike the sibling loaders, which reset to defaults.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class TileMatrixSetLink
    {
        #region Public Properties
        private List<TileMatrixSetElement> celTileMatrixSet;
        /// <summary>
        /// The getter returns a copied array. The setter appends a non-null array to the stored
        /// list, so setting [b] over [a] gives [a, b], while null empties the list.
        /// </summary>
        public TileMatrixSetElement[] CELTileMatrixSet
        {
            get
            {
                if (celTileMatrixSet != null)
                    return celTileMatrixSet.ToArray();
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (celTileMatrixSet == null)
                        celTileMatrixSet = new List<TileMatrixSetElement>();
                    foreach (var v in value)
                        celTileMatrixSet.Add(v);
                }
                else
                    celTileMatrixSet = new List<TileMatrixSetElement>();
            }
        }
        #endregion

        #region Constructors

        public TileMatrixSetLink()
        {
            celTileMatrixSet = new List<TileMatrixSetElement>();
        }
        public TileMatrixSetLink(TileMatrixSetElement[] celTileMatrixSet)
        {
            // The field is still null at this point, so a new list is created before copying. A
            // null argument also yields an empty list.
            if (celTileMatrixSet != null)
            {
                if (this.celTileMatrixSet == null)
                    this.celTileMatrixSet = new List<TileMatrixSetElement>();
                foreach (var v in celTileMatrixSet)
                    this.celTileMatrixSet.Add(v);
            }
            else
                this.celTileMatrixSet = new List<TileMatrixSetElement>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false for a null parent or a failing element load. A missing link block returns
        /// true and changes nothing.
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
                               where x.Name.LocalName == "TileMatrixSetLink"
                               select x).First();
                #endregion
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement != null)
            {
                {
                    #region CELTileMatrixSet Element
                    // Every TileMatrixSet child is taken, matched by local name. Nothing is
                    // de-duplicated, so a name listed twice appears twice.
                    var xa = from x in thisElement.Elements()
                             where x.Name.LocalName == "TileMatrixSet"
                             select x;

                    // Keeps one entry per TileMatrixSet child; a repeated load replaces the list.
                    celTileMatrixSet = new List<TileMatrixSetElement>();
                    foreach (var x in xa)
                    {
                        #region ceTileMatrixSetElement
                        TileMatrixSetElement ceTileMatrixSetElement = new TileMatrixSetElement();
                        if (!ceTileMatrixSetElement.Load(x))
                            return false;
                        celTileMatrixSet.Add(ceTileMatrixSetElement);
                        #endregion
                    }
                    #endregion
                }
            }

            return true;
        }

        #endregion
    }
}
