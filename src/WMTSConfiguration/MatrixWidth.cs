/*
 * Reads the integer content of a MatrixWidth element, taken from the first direct child of the
 * given parent with that local name, ignoring the namespace. A missing element and an unreadable
 * number both leave Int32.MinValue, the same value the default constructor sets. Load returns
 * false only for a null parent.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class MatrixWidth
    {
        #region 私有变量
        /// <summary>
        /// Int32.MinValue stands for unset here, so a real width is told apart from it only by its
        /// value.
        /// </summary>
        private Int32 evMatrixWidth;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置MatrixWidth属性
        /// </summary>   
        public Int32 EVMatrixWidth
        {
            get
            {
                return evMatrixWidth;
            }

            set
            {
                evMatrixWidth = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的MatrixWidth对象
        /// </summary> 
        public MatrixWidth()
        {
            evMatrixWidth = Int32.MinValue;
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的MatrixWidth对象
        /// </summary>
        /// <param name="evMatrixWidth">横向上瓦片栅格个数属性</param>
        public MatrixWidth(Int32 evMatrixWidth)
        {
            this.evMatrixWidth = evMatrixWidth;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给MatrixWidth各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给MatrixWidth各属性赋值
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
                // First throws when no child matches; the catch turns that into a null element,
                // which is handled below.
                thisElement = parentElement.Elements().Where(x => {
                    return x.Name.LocalName == "MatrixWidth";
                }).First();
            }
            catch
            {
                thisElement = null;
            }
           

            // Convert.ToInt32 with base 10 turns 4 into 4. Text such as 4.0, or a number past
            // Int32.MaxValue, throws and is stored as Int32.MinValue.
            if (thisElement == null)
            {
                evMatrixWidth = Int32.MinValue;
            }
            else
            {
                //获取MatrixWidth值
                try
                {
                    //获取Layer中MatrixWidth标签的值
                    evMatrixWidth = System.Convert.ToInt32(thisElement.Value, 10);
                }
                catch
                {
                    evMatrixWidth = Int32.MinValue;
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
