/*
 * Represents one Operation entry: its name attribute and a DCP object. Load takes the unqualified
 * name attribute, storing an empty string when it is absent. It then creates a fresh DCP and hands
 * it the same Operation element, and DCP's result becomes Load's result.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Operation
    {
        #region 私有变量
        /// <summary>
        /// Replaced by a new DCP on every Load that gets past the null check, so earlier contents
        /// do not survive a reload.
        /// </summary>
        private DCP ceDCP;
        private string aName;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置DCP
        /// </summary>   
        public DCP CEDCP
        {
            get
            {
                return ceDCP;
            }

            set
            {
                ceDCP = value;
            }
        }
        /// <summary>
        /// 获取或设置Name
        /// </summary>
        public string AName
        {
            get
            {
                return aName;
            }

            set
            {
                aName = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的Operation对象
        /// </summary>
        public Operation()
        {
            ceDCP = new DCP();
            aName = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的Operation对象
        /// </summary>
        /// <param name="ceDCP">DCP</param>
        /// <param name="aName">Name</param>
        public Operation(DCP ceDCP, string aName)
        {
            this.ceDCP = ceDCP;
            this.aName = aName;
        }
        #endregion

        #region 内部方法
        #region Load：用指定Operation元素对象给Operation中各属性赋值

        /// <summary>
        /// 用指定Operation元素对象给Operation中各属性赋值
        /// </summary>
        /// <param name="thisElement">Operation对象</param>
        /// <returns></returns>
        public Boolean Load(XElement thisElement)
        {
            //判断所传值是否合格性,如不符则直接返回
            if (thisElement == null)
            {
                return false;
            }

            //name属性赋值
            try
            {
                // Attributes("name") matches only a name attribute with no namespace, unlike the
                // local-name matching used for elements. With none present, First throws and the
                // catch stores an empty string.
                aName = (from x in thisElement.Attributes("name")
                         select x).First().Value;
            }
            catch
            {
                this.aName = "";
            }
         

            //ows:DCP的赋值
            this.ceDCP = new DCP();
            {
                // If DCP.Load fails, aName has already been set and ceDCP holds the partly filled
                // object when false is returned.
                if (this.ceDCP.Load(thisElement) == false)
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
