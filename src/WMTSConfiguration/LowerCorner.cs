/*
 * Stores the lower-corner coordinate text of a bounding box as a raw string. The text comes from
 * the first direct child of the given parent whose local name is LowerCorner and is not split or
 * parsed into numbers. Load returns false only for a null parent and writes an empty string when
 * the child is missing.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class LowerCorner
    {
        #region 私有变量
        /// <summary>
        /// Empty by default. The setter and the parameterized constructor accept any string,
        /// including null.
        /// </summary>
        private String evLowerCorner;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置矩形左下角坐标
        /// </summary>
        public String EVLowerCorner
        {
            get
            {
                return evLowerCorner;
            }

            set
            {
                evLowerCorner = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的LowerCorner对象
        /// </summary>
        public LowerCorner()
        {
            evLowerCorner = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的LowerCorner对象
        /// </summary>
        /// <param name="evLowerCorner">资料投影湾曲矩形左下角</param>
        public LowerCorner(String evLowerCorner)
        {
            this.evLowerCorner = evLowerCorner;
        }

        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给LowerCorner各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给LowerCorner各属性赋值
        /// </summary>
        /// <param name="parentElement">Layer对象</param>
        /// <returns></returns>
        public Boolean Load(XElement parentElement)
        {
            //判断所传值是否合格性,如不符则直接返回
            if (parentElement == null)
            {
                return false;
            }

            XElement thisElement = null;
            try
            {
                // Matching by local name lets ows:LowerCorner and an unprefixed LowerCorner both
                // count. Deeper descendants are not searched.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "LowerCorner";
                }).First();
            }
            catch
            {
                thisElement = null;
            }
           
            // For <ows:LowerCorner>-180 -90</ows:LowerCorner> the stored value is the string -180
            // -90, spacing kept as written. A missing element resets it to empty.
            if (thisElement == null)
            {
                evLowerCorner = "";
            }
            else
            {
                //获取LowerCorner值
                try
                {
                    //获取Layer中LowerCorner标签的值
                    evLowerCorner = thisElement.Value;
                }
                catch
                {
                    evLowerCorner = "";
                }
            }
            //返回
            return true;
        }

        #endregion
        #endregion
    }
}
