/*
 * Represents one Get entry: its href attribute plus a Constraint object. Load reads any attribute
 * whose local name is href, so xlink:href and a plain href both match. It then hands the same Get
 * element to a fresh Constraint's Load, and the result of that call decides Load's return value.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Get
    {

        #region 私有变量
        /// <summary>
        /// Starts as a new Constraint from the default constructor, and Load always replaces it
        /// with a new one.
        /// </summary>
        private Constraint ceConstraint;
        private string aHref;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置Constraint
        /// </summary>   
        public Constraint CEConstraint
        {
            get
            {
                return ceConstraint;
            }

            set
            {
                ceConstraint = value;
            }
        }
        /// <summary>
        /// 获取或设置属性AHref
        /// </summary>
        public string AHref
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
        /// Get类的默认构造函数
        /// </summary>
        public Get()
        {
            ceConstraint = new Constraint();
            aHref = "";
        }
        /// <summary>
        /// 带参数的构造函数Get(Constraint ceConstraint, string aHref)
        /// </summary>
        /// <param name="ceConstraint"></param>
        /// <param name="aHref"></param>
        public Get(Constraint ceConstraint, string aHref)
        {
            this.ceConstraint = ceConstraint;
            this.aHref = aHref;
        }

        #endregion

        #region 私有方法
        #region Load:要素表元素赋值
        /// <summary>
        /// 用指定Get元素对象给Get类中属性赋值。
        /// </summary>
        /// <param name="thisElement">Get</param>
        /// <returns></returns>
        public Boolean Load(XElement thisElement)
        {
            //判断所传值是否合格性,如不符则直接返回
            if (thisElement == null)
            {
                return false;
            }

            //xlink:href属性赋值
            try
            {
                // If several href attributes in different namespaces exist, only the first in
                // attribute order is used. With none, First throws and the catch stores an empty
                // string.
                XAttribute thisAttribute = thisElement.Attributes().Where(x => x.Name.LocalName == "href").First(); 
                this.aHref = thisAttribute.Value;
            }
            catch
            {
                this.aHref = "";
            }

            //ows:Constraint的赋值
            this.ceConstraint = new Constraint();
            {
                // The Get element itself, not its parent, is passed on to Constraint. When
                // Constraint returns false, aHref has already been updated and ceConstraint holds
                // the partly loaded object.
                if (this.ceConstraint.Load(thisElement) == false)
                {
                    return false;
                }
            }
            //返回
            return true;

        }
        #endregion
        #endregion
    }
}
