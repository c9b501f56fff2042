/*
 * Parses the numeric content of a ScaleDenominator element into a Double. The element is the first
 * direct child of the given parent with that local name. NaN marks a missing or unreadable value,
 * both after default construction and after Load. Before parsing, the separators in the text are
 * swapped to suit the current culture's number format.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class ScaleDenominator
    {
        #region 私有变量
        /// <summary>
        /// Double.NaN means unset. Because NaN never equals itself, test it with Double.IsNaN
        /// rather than ==.
        /// </summary>
        private Double evScaleDenominator;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置ScaleDenominator属性
        /// </summary> 
        public Double EVScaleDenominator
        {
            get
            {
                return evScaleDenominator;
            }

            set
            {
                evScaleDenominator = value;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认构造函数，构造获得默认值的ScaleDenominator对象
        /// </summary> 
        public ScaleDenominator()
        {
            evScaleDenominator = Double.NaN;
        }

        /// <summary>
        /// 带参数的构造函数，构造获得指定参数值的ScaleDenominator对象
        /// </summary>
        /// <param name="evScaleDenominator">地图比例分母属性</param>
        public ScaleDenominator(Double evScaleDenominator)
        {
            this.evScaleDenominator = evScaleDenominator;
        }
        #endregion

        #region 内部方法
        #region Load：用指定资料表元素对象给ScaleDenominator各属性赋值

        /// <summary>
        /// 用指定资料表元素对象给ScaleDenominator各属性赋值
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
                thisElement = parentElement.Elements().Where(
                x => {
                    return x.Name.LocalName == "ScaleDenominator"; }).First();
            }
            catch
            {
                thisElement = null;
            }
           

            if (thisElement == null)
            {
                evScaleDenominator = Double.NaN;
            }
            else
            {
                //获取evScaleDenominator值

                char decChar = ',';
                char groupChar = '.';
                // Probes the current culture. If 12,5 reads as 125, comma is a group separator and
                // period the decimal one, so commas in the text become periods. Otherwise periods
                // become commas. Example: in the first case 1,5 becomes 1.5; in the second, 1.5
                // becomes 1,5, and both parse to one and a half.
                if (Convert.ToDouble("12,5") == 125)
                {
                    decChar = '.';
                    groupChar = ',';
                }
                try
                {
                    //获取Layer中evScaleDenominator标签的值
                    evScaleDenominator = System.Convert.ToDouble(thisElement.Value.Replace(groupChar,decChar));
                }
                catch
                {
                    evScaleDenominator = Double.NaN;
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
