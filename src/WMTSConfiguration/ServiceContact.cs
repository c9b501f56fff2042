/*
 * Wraps a ContactInfo object built from the ServiceContact element, the first direct child of the
 * given parent with that local name. Load always replaces the ContactInfo with a new one. When the
 * element is missing, the new ContactInfo stays at its defaults; otherwise its Load receives the
 * ServiceContact element and any false from it is passed on.
 */
using System;
using System.Linq;
using System.Xml.Linq;


namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ServiceContact
    {
        #region 私有变量 
        /// <summary>
        /// Non-null after default construction and after any Load that gets past the null check.
        /// The parameterized constructor stores its argument as given.
        /// </summary>
        private ContactInfo ceContactInfo;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置ContantInfo
        /// </summary>
        public ContactInfo CEContactInfo
        {
            get
            {
                return ceContactInfo;
            }

            set
            {
                ceContactInfo = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的ServiceContact对象
        /// </summary> 
        public ServiceContact()
        { 
            ceContactInfo = new ContactInfo();
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的ServiceContact对象
        /// </summary>
        /// <param name="ceContactInfo">ContactInfo对象</param>
        public ServiceContact(ContactInfo ceContactInfo)
        {
            this.ceContactInfo = ceContactInfo;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给ServiceContact各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给ServiceContact各属性赋值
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
                // Only direct children are searched, and a prefix such as ows: is ignored because
                // only the local name is compared.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "ServiceContact";
                }).First();
            }
            catch
            {
                thisElement = null;
            }

            // A missing ServiceContact is not an error: Load still returns true, with an empty
            // ContactInfo.
            if (thisElement == null)
            {
                ceContactInfo = new ContactInfo();
            }
            else
            {
                //ContactInfo的赋值
                ceContactInfo = new ContactInfo();
                {
                    if (ceContactInfo.Load(thisElement) == false)
                    {
                        return false;
                    }
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
