/*
 * Holds the three attributes of one ResourceURL element: format, template and resourceType. Load
 * reads each one separately, so a missing attribute becomes an empty string without affecting the
 * others. Load returns false only for a null element. Layer creates one of these per ResourceURL
 * child and appends it to its list.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ResourceURL
    {
        #region 私有变量
        /// <summary>
        /// All three fields start empty after default construction. The parameterized constructor
        /// stores its arguments as given.
        /// </summary>
        private String aFormat;
        private String aTemplate;
        private String aResourceType;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置format属性
        /// </summary> 
        public String AFormat
        {
            get
            {
                return aFormat;
            }

            set
            {
                aFormat = value;
            }
        }
        /// <summary>
        /// 获取或设置template属性
        /// </summary>
        public String ATemplate
        {
            get
            {
                return aTemplate;
            }

            set
            {
                aTemplate = value;
            }
        }
        /// <summary>
        /// 获取或设置ResourceType属性
        /// </summary>
        public String AResourceType
        {
            get
            {
                return aResourceType;
            }

            set
            {
                aResourceType = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的ResourceURL对象
        /// </summary>
        public ResourceURL()
        {
            aFormat = "";
            aTemplate = "";
            aResourceType = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的ResourceURL对象
        /// </summary>
        /// <param name="aFormat">format属性</param>
        /// <param name="aTemplate">template属性</param>
        /// <param name="aResourceType">resourceType属性</param>
        public ResourceURL(String aFormat, String aTemplate, String aResourceType)
        {
            this.aFormat = aFormat;
            this.aTemplate = aTemplate;
            this.aResourceType = aResourceType;
        }
        #endregion

        #region 内部方法
        #region Load：用指定属性给ResourceURL中各属性赋值
        /// <summary>
        /// 用指定属性给ResourceURL中各属性赋值
        /// </summary>
        /// <param name="thisElement">当前元素</param>    
        /// <returns></returns>
        public Boolean Load(XElement thisElement)
        {
            //判断所传值是否合格性,如不符则直接返回
            if (thisElement == null)
            {
                return false;
            }

            //Format属性赋值
            try
            {
                // Attributes("format") matches only an attribute without a namespace. With none
                // present, First throws and the catch leaves an empty string.
                aFormat = (from x in thisElement.Attributes("format")
                           select x).First().Value;
            }
            catch
            {
                this.aFormat = "";
            }
            //Template属性赋值
            try
            {
                // The template is stored exactly as written; nothing in it is expanded or checked
                // here.
                aTemplate = (from x in thisElement.Attributes("template")
                             select x).First().Value;
            }
            catch
            {
                this.aTemplate = "";
            }
            //ResourceType属性赋值
            try
            {
                // The name is matched case-sensitively, so the attribute must be spelled
                // resourceType; ResourceType with a capital R would give an empty string.
                aResourceType = (from x in thisElement.Attributes("resourceType")
                                 select x).First().Value;
            }
            catch
            {
                this.aResourceType = "";
            }
            //返回
            return true;
        }


        #endregion
        #endregion
    }
}
