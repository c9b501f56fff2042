/*
 * Holds the provider name text taken from the first direct child of the given parent whose local
 * name is ProviderName. Load returns false only when the parent is null. A missing child leaves an
 * empty string, and repeated loads overwrite earlier text.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ProviderName
    {
        #region 私有变量
        /// <summary>
        /// Empty by default. The parameterized constructor and the setter store any value,
        /// including null.
        /// </summary>
        private string evProviderName;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置ProviderName属性
        /// </summary>   
        public string EVProviderName
        {
            get
            {
                return evProviderName;
            }

            set
            {
                evProviderName = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的ProviderName对象
        /// </summary> 
        public ProviderName()
        {
            evProviderName = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的ProviderName对象
        /// </summary>
        /// <param name="evProviderName">资料提供组织名称属性</param>
        public ProviderName(string evProviderName)
        {
            this.evProviderName = evProviderName;
        }

        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给ProviderName各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给ProviderName各属性赋值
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
                // Only direct children are checked, and a namespace prefix does not matter because
                // only the local name is compared.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "ProviderName";
                }).First();
            }
            catch
            {
                thisElement = null;
            }
           

            // For <ows:ProviderName>Survey Office</ows:ProviderName> the stored value is Survey
            // Office. Value collects all descendant text, so nested elements would be flattened
            // into one string.
            if (thisElement == null)
            {
                evProviderName = "";
            }
            else
            {
                //获取ProviderName值
                try
                {
                    //获取ProviderName标签的值
                    evProviderName = thisElement.Value;
                }
                catch
                {
                    evProviderName = "";
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
