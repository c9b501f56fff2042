/*
 * Reads the href of a ProviderSite element, the first direct child of the given parent with that
 * local name. Unlike the text-holding classes, it takes an attribute rather than element content,
 * matched by local name so xlink:href qualifies. A missing element and a missing attribute both
 * give an empty string, and Load returns false only for a null parent.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ProviderSite
    {
        #region 私有变量
        /// <summary>
        /// Stores the attribute text unchanged; nothing here checks its form.
        /// </summary>
        private string aHref;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置AHRef属性
        /// </summary>   
        public string AHRef
        {
            get
            {
                return aHref;
            }

            set
            {
                aHref = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的ProviderSite对象
        /// </summary> 
        public ProviderSite()
        {
            aHref = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的ProviderSite对象
        /// </summary>
        /// <param name="aHRef">资料提供组织的URL属性</param>
        public ProviderSite(string aHRef)
        {
            this.aHref = aHRef;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给ProviderSite各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给ProviderSite各属性赋值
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
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "ProviderSite";
                }).First();
            }
            catch
            {
                thisElement = null;
            }
            
            if (thisElement == null)
            {
                aHref = "";
            }
            else
            {
                try
                {
                    // If the element has no href attribute, First throws and the catch stores an
                    // empty string. With several, the first in attribute order is used.
                    aHref = thisElement.Attributes().Where(x => {
                        return x.Name.LocalName == "href";
                    }).First().Value;
                }
                catch
                {
                    aHref = "";
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
