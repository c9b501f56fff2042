/*
 * Builds the in-memory form of one Layer element. Load passes the same Layer element to eight part
 * parsers in a fixed order: Title, Abstract, WGS84BoundingBox, BoundingBox, Identifier, Style,
 * Format, TileMatrixSetLink. It then turns every direct ResourceURL child into a ResourceURL
 * appended to a list. A false from any part ends the whole Load with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Layer
    {
        #region 私有变量
        /// <summary>
        /// Each single part field is non-null after the default constructor. The parameterized
        /// constructor stores its arguments as given, nulls included, until Load replaces them.
        /// </summary>
        private Title ceTitle;
        private Abstract ceAbstract;
        private WGS84BoundingBox ceWGS84BoundingBox;
        private BoundingBox ceBoundingBox;
        private Identifier ceIdentifier;
        private Style ceStyle;
        private Format ceFormat;
        private TileMatrixSetLink ceTileMatrixSetLink;
        /// <summary>
        /// Unlike the single parts, Load never replaces this list; it only appends to it.
        /// </summary>
        private List<ResourceURL> celResourceURL;
        #endregion

        #region 属性
        /// <summary>
        /// 获取或设置title标签
        /// </summary>   
        public Title CETitle
        {
            get
            {
                return ceTitle;
            }

            set
            {
                ceTitle = value;
            }
        }
        /// <summary>
        /// 获取或设置Abstract标签
        /// </summary>   
        public Abstract CEAbstract
        {
            get
            {
                return ceAbstract;
            }

            set
            {
                ceAbstract = value;
            }
        }    
        /// <summary>
        /// 获取或设置WGS84BoundingBox标签
        /// </summary>   
        public WGS84BoundingBox CEWGS84BoundingBox
        {
            get
            {
                return ceWGS84BoundingBox;
            }

            set
            {
                ceWGS84BoundingBox = value;
            }
        }


        /// <summary>
        /// 获取或设置BoundingBox标签
        /// </summary>   
        public BoundingBox CEBoundingBox
        {
            get
            {
                return ceBoundingBox;
            }

            set
            {
                ceBoundingBox = value;
            } 
        }
        /// <summary>
        /// 获取或设置Identifier标签
        /// </summary>   
        public Identifier CEIdentifier
        {
            get
            {
                return ceIdentifier;
            }

            set
            {
                ceIdentifier = value;
            }
        }
        /// <summary>
        /// 获取或设置Style标签
        /// </summary>   
        public Style CEStyle
        {
            get
            {
                return ceStyle;
            }

            set
            {
                ceStyle = value;
            }
        }
        /// <summary>
        /// 获取或设置Format标签
        /// </summary>   
        public Format CEFormat
        {
            get
            {
                return ceFormat;
            }

            set
            {
                ceFormat = value;
            }
        }
        /// <summary>
        /// 获取或设置TileMatrixSetLink标签
        /// </summary>   
        public TileMatrixSetLink CETileMatrixSetLink
        {
            get
            {
                return ceTileMatrixSetLink;
            }

            set
            {
                ceTileMatrixSetLink = value;
            }
        }
        /// <summary>
        /// 获取或设置ResourceURL标签
        /// </summary>   
        public ResourceURL[] CELResourceURL
        {
            // Returns the list copied into a new array; the ResourceURL objects inside are the
            // same instances.
            get
            {
                if (this.celResourceURL != null)
                {
                    return this.celResourceURL.ToArray();
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // Appends to the existing list, so assigning two items to a layer that already
                // holds three leaves five. Null empties the list.
                if (value != null)
                {
                    if (this.celResourceURL == null)
                    {
                        this.celResourceURL = new List<ResourceURL>();
                    }
                    foreach (ResourceURL thisResourceURL in value)
                    {
                        this.celResourceURL.Add(thisResourceURL);
                    }
                }
                else
                {
                    this.celResourceURL = new List<ResourceURL>();
                }
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// Layer的默认构造函数Layer()
        /// </summary>
        public Layer()
        {
            // Every part starts as a fresh default object, so the getters of a new Layer do not
            // return null.
            ceTitle = new Title();
            ceAbstract = new Abstract();
            ceWGS84BoundingBox = new WGS84BoundingBox();
            ceBoundingBox = new BoundingBox();
            ceIdentifier = new Identifier();
            ceStyle = new Style();
            ceFormat = new Format();
            ceTileMatrixSetLink = new TileMatrixSetLink();
            celResourceURL = new List<ResourceURL>();
        }
        /// <summary>
        /// Layer带参构造函数Layer(
        /// Title ceTitle, Abstract ceAbstract, WGS84BoundingBox ceWGS84BoundingBox , BoundingBox ceBoundingBox, Identifier ceIdentifier,Style ceStyle,
        /// Format ceFormat, TileMatrixSetLink ceTileMatrixSetLink, ResourceURL[] celResourceURL
        /// )
        /// </summary>
        /// <param name="ceTitle"></param>
        /// <param name="ceAbstract"></param>
        /// <param name="ceWGS84BoundingBox"></param>
        /// <param name="ceBoundingBox"></param>
        /// <param name="ceIdentifier"></param>
        /// <param name="ceStyle"></param>
        /// <param name="ceFormat"></param>
        /// <param name="ceTileMatrixSetLink"></param>
        /// <param name="celResourceURL"></param>
        public Layer(
            Title ceTitle, Abstract ceAbstract, WGS84BoundingBox ceWGS84BoundingBox, BoundingBox ceBoundingBox, Identifier ceIdentifier, Style ceStyle,
            Format ceFormat, TileMatrixSetLink ceTileMatrixSetLink, ResourceURL[] celResourceURL)
        {
            this.ceTitle = ceTitle;
            this.ceAbstract = ceAbstract;
            this.ceWGS84BoundingBox = ceWGS84BoundingBox;
            this.ceBoundingBox = ceBoundingBox;
            this.ceIdentifier = ceIdentifier;
            this.ceStyle = ceStyle;
            this.ceFormat = ceFormat;
            this.ceTileMatrixSetLink = ceTileMatrixSetLink;
            // In a constructor this.celResourceURL is null at this point, so the inner check
            // always creates the list before the array's items are copied into it.
            if (celResourceURL != null)
            {
                if (this.celResourceURL == null)
                {
                    this.celResourceURL = new List<ResourceURL>();
                }
                foreach (ResourceURL thisResourceURL in celResourceURL)
                {
                    this.celResourceURL.Add(thisResourceURL);
                }
            }
            else
            {
                this.celResourceURL = new List<ResourceURL>();
            }
        }

        #endregion

        #region 内部方法
        #region Load:要素表Layer元素赋值
        /// <summary>
        /// 用指定Layer元素对象给Layer类中各属性赋值。
        /// </summary>
        /// <param name="thisElement">Layer</param>
        /// <returns></returns>
        public Boolean Load(XElement thisElement)
        {
            //判断所传值是否合格性,如不符则直接返回
            if (thisElement == null)
            {
                // A null element returns false before any field is touched, so the layer keeps all
                // its previous contents.
                return false;
            }

            // Each part below is replaced by a new object before its own Load runs, so values
            // from an earlier Load do not remain. The parts are loaded in a fixed order, and
            // the first part that returns false stops Load; parts after it keep their previous
            // objects.
            //ows:Title的赋值
            this.ceTitle = new Title();
            {
                // Title receives the Layer element itself rather than a child of it, as do all the
                // parts below.
                if (this.ceTitle.Load(thisElement) == false)
                {
                    return false;
                }
            }
            
            //ows:Abstract的赋值
            this.ceAbstract = new Abstract();
            {
                if (this.ceAbstract.Load(thisElement) == false)
                {
                    return false;
                }
            }

            //ows:WGS84BoundingBox的赋值
            this.ceWGS84BoundingBox = new WGS84BoundingBox();
            {
                if (this.ceWGS84BoundingBox.Load(thisElement) == false)
                {
                    return false;
                }
            }
            //ows:BoundingBox的赋值
            this.ceBoundingBox = new BoundingBox();
            {
                if (this.ceBoundingBox.Load(thisElement) == false)
                {
                    return false;
                }
            }
           //ows:Identifier的赋值
            this.ceIdentifier = new Identifier();
            {
                if (this.ceIdentifier.Load(thisElement) == false)
                {
                    return false;
                }
            }
           //ows:Style的赋值
            this.ceStyle = new Style();
            {
                if (this.ceStyle.Load(thisElement) == false)
                {
                    return false;
                }
            }
            //ows:Format的赋值
            this.ceFormat = new Format();
            {
                if (this.ceFormat.Load(thisElement) == false)
                {
                    return false;
                }
            }
            //ows:TileMatrixSetLink的赋值
            this.ceTileMatrixSetLink = new TileMatrixSetLink();
            {
                // TileMatrixSetLink is the last single part; ResourceURL children are read only
                // after it succeeds.
                if (this.ceTileMatrixSetLink.Load(thisElement) == false)
                {
                    return false;
                }
            }
            //ResourceURL
            IEnumerable<XElement> ieResourceURLs = thisElement.Elements().Where(
                   x => x.Name.LocalName == "ResourceURL");
            
            // Only direct ResourceURL children are taken, in document order. The list is not
            // cleared first, so loading the same Layer twice yields each ResourceURL twice.
            foreach (XElement thisResourceURL in ieResourceURLs)
            {
                ResourceURL newResourceURL = new ResourceURL();
                if (newResourceURL.Load(thisResourceURL) == false)
                {
                    return false;
                }
                // Reached only after the item's Load succeeded. ResourceURL.Load returns false
                // only for a null element, and Elements yields no nulls, so every matching child
                // ends up here.
                this.celResourceURL.Add(newResourceURL);
            }

            //返回
            return true;

        }
        #endregion
        #endregion
    }
}
