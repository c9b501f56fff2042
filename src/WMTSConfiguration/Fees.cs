/*
 * Holds the text of a Fees element. Load takes it from the first direct child of the given parent
 * whose local name is Fees, so a prefix such as ows: does not affect the match. It stores an empty
 * string when that child is missing and returns false only for a null parent.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Fees
    {
        #region 私有变量
        /// <summary>
        /// Non-null after default construction and after Load. The parameterized constructor and
        /// the setter store whatever they are given, null included.
        /// </summary>
        private string evFees;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置资料的费用属性
        /// </summary>   
        public string EVFees
        {
            get
            {
                return evFees;
            }

            set
            {
                evFees = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的Fees对象
        /// </summary> 
        public Fees()
        {
            evFees = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的Fees对象
        /// </summary>
        /// <param name="evFees">资料的费用属性</param>
        public Fees(string evFees)
        {
            this.evFees = evFees;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给Fees各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给Fees各属性赋值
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
                // Only direct children are searched, and only the first match is used. First
                // throws when nothing matches, and the catch turns that into a null element.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "Fees";
                }).First();
            }
            catch
            {
                thisElement = null;
            }

            if (thisElement == null)
            {
                // A missing element resets the value, so a second Load on another parent does not
                // keep old text.
                evFees = "";
            }
            else
            {
                //获取Fees值
                try
                {
                    //获取Fees标签的值
                    evFees = thisElement.Value;
                }
                catch
                {
                    evFees = "";
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
