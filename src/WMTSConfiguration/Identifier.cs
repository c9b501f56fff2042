/*
 * Holds the text of an Identifier element, found as the first direct child of a given parent. The
 * match uses the local name, so ows:Identifier and an unprefixed Identifier both qualify. Load
 * fails only on a null parent; otherwise it returns true and stores an empty string when the child
 * is missing.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Identifier
    {
        #region 私有变量
        /// <summary>
        /// Empty by default. The parameterized constructor and the setter accept null.
        /// </summary>
        private String evIdentifier;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置资料标识符
        /// </summary>
        public String EVIdentifier
        {
            get
            {
                return evIdentifier;
            }

            set
            {
                evIdentifier = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的Identifier对象
        /// </summary>
        public Identifier()
        {
            evIdentifier = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的Identifier对象
        /// </summary>
        /// <param name="evIdentifier">资料标识符</param>
        public Identifier(String evIdentifier)
        {
            this.evIdentifier = evIdentifier;
        }

        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给Identifier各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给Identifier各属性赋值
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
                // First throws InvalidOperationException when no child matches. The catch turns
                // that into a null element, so a missing element and an empty one both end as an
                // empty string.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "Identifier";
                }).First();
            }
            catch
            {
                thisElement = null;
            }
           
            // For <ows:Identifier>roads</ows:Identifier> the else branch stores roads. With no
            // such child the value is reset to empty.
            if (thisElement == null)
            {
                evIdentifier = "";
            }
            else
            {
                //获取Indentifier值
                try
                {
                    //获取Layer中Identifier标签的值
                    evIdentifier = thisElement.Value;
                }
                catch
                {
                    evIdentifier = "";
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
