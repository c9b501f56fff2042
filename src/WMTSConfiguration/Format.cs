/*
 * Wraps the text of a Format element. Load reads it from the first direct child of the given
 * parent whose local name is Format, ignoring the namespace. Load returns false only when the
 * parent is null; a missing child gives an empty string.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class Format
    {
        #region 私有变量
        /// <summary>
        /// Empty string by default. The parameterized constructor and the setter accept any value,
        /// null included.
        /// </summary>
        private string evFormat;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置图片格式属性
        /// </summary>   
        public string EVFormat
        {
            get
            {
                return evFormat;
            }

            set
            {
                evFormat = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的Format对象
        /// </summary> 
        public Format()
        {
            evFormat = "";
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的Format对象
        /// </summary>
        /// <param name="evFormat">图片格式属性</param>
        public Format(string evFormat)
        {
            this.evFormat = evFormat;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给Format各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给Format各属性赋值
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
                // Elements looks at direct children only, so a Format nested deeper is not found.
                // A later duplicate child is ignored because First takes the earliest in document
                // order.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "Format";
                }).First();
            }
            catch
            {
                thisElement = null;
            }

            // For <Format>image/png</Format> the else branch stores image/png. Value joins all
            // descendant text nodes, so child markup would be flattened into one string. With no
            // Format child, any earlier value is overwritten with an empty string.
            if (thisElement == null)
            {
                evFormat = "";
            }
            else
            {
                //获取Format值
                try
                {
                    //获取Layer中Format标签的值
                    evFormat = thisElement.Value;
                }
                catch
                {
                    evFormat = "";
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion

    }
}
