/*
 * Parses the integer content of a MatrixHeight element, the first direct child of the given parent
 * with that local name. Int32.MinValue marks a value that is absent or cannot be read, both after
 * default construction and after Load. Load returns false only when the parent is null.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class MatrixHeight
    {
        #region 私有变量
        /// <summary>
        /// A caller reading this as a count sees Int32.MinValue whenever the element was missing or
        /// unreadable.
        /// </summary>
        private Int32 evMatrixHeight;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置MatrixHeight属性
        /// </summary>   
        public Int32 EVMatrixHeight
        {
            get
            {
                return evMatrixHeight;
            }

            set
            {
                evMatrixHeight = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的MatrixHeight对象
        /// </summary> 
        public MatrixHeight()
        {
            evMatrixHeight = Int32.MinValue;
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的MatrixHeight对象
        /// </summary>
        /// <param name="evMatrixHeight">纵向上瓦片栅格个数属性</param>
        public MatrixHeight(Int32 evMatrixHeight)
        {
            this.evMatrixHeight = evMatrixHeight;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给MatrixHeight各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给MatrixHeight各属性赋值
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
                // Only direct children are searched; if several match, the first wins.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "MatrixHeight";
                }).First();
            }
            catch
            {
                thisElement = null;
            }
            

            // Traced: 256 gives 256. Text such as abc, or a number beyond the Int32 range, makes
            // Convert.ToInt32 throw and yields Int32.MinValue. A missing element also yields
            // Int32.MinValue, so the two cases cannot be told apart afterwards.
            if (thisElement == null)
            {
                evMatrixHeight = Int32.MinValue;
            }
            else
            {
                //获取MatrixHeight值
                try
                {
                    //获取Layer中MatrixHeight标签的值
                    evMatrixHeight = System.Convert.ToInt32(thisElement.Value, 10) ;
                }
                catch
                {
                    evMatrixHeight = Int32.MinValue;
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
