/*
 * Collects the Get entries found under an HTTP element. Load finds the first direct child named
 * HTTP under the parent, creates one Get per direct Get child, and appends each after its own Load
 * succeeds. The list is shared by the array property, the constructors and Load. Neither the
 * setter's non-null branch nor Load clears it, so items accumulate across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class HTTP
    {
        #region 私有变量
        /// <summary>
        /// Kept non-null by every constructor and by the setter's null branch.
        /// </summary>
        private List<Get> celGet;
        #endregion

        #region 属性
        /// <summary>
        /// 获取或设置Get要素
        /// </summary>   
        public Get[] CELGet
        {
            // Builds a new array on each call, so replacing slots in it does not alter the list;
            // the Get objects themselves are shared.
            get
            {
                if (this.celGet != null)
                {
                    return this.celGet.ToArray();
                }
                else
                {
                    return null;
                }
            }

            set
            {

                // Appends rather than replaces: setting an array of two Gets on an object that
                // already holds one leaves three. Passing null is the only way through this setter
                // to empty the list.
                if (value != null)
                {
                    if (this.celGet == null)
                    {
                        this.celGet = new List<Get>();
                    }
                    foreach (Get thisGet in value)
                    {
                        this.celGet.Add(thisGet);
                    }
                }
                else
                {
                    this.celGet = new List<Get>();
                }
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// HTTP构造函数HTTP()
        /// </summary>
        public HTTP()
        {
            celGet = new List<Get>();
        }
        /// <summary>
        /// HTTP带参构造函数HTTP(Get[] celGet)
        /// </summary>
        /// <param name="celGet">Get结合</param>
        public HTTP(Get[] celGet)
        {
            if (celGet != null)
            {
                // Inside a constructor the field is still null here, so this branch always creates
                // the list before copying the array's items.
                if (this.celGet == null)
                {
                    this.celGet = new List<Get>();
                }
                foreach (Get thisGet in celGet)
                {
                    this.celGet.Add(thisGet);
                }
            }
            else
            {
                this.celGet = new List<Get>();
            }
        }
        #endregion

        #region 内部方法
        #region Load:用指定HTTP元素对象给HTTP中各Get属性赋值
        /// <summary>
        /// 用指定HTTP元素对象给HTTP中各Get属性赋值
        /// </summary>
        /// <param name="parentElement">父元素,是Operation对象</param>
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
                // Only direct children are checked, matched by local name so a namespace prefix is
                // ignored, and the first match wins.
                thisElement = parentElement.Elements()
                                          .Where(x => { return x.Name.LocalName == "HTTP"; })
                                                     .First();
            }
            catch 
            {
                thisElement = null;
            }
            
            //判断是否自身元素为空
            if (thisElement != null)
            {
                //如果不为空则遍历每个HTTP下含有的Get元素
                IEnumerable<XElement> ieGet = thisElement.Elements().Where(
                    x => x.Name.LocalName == "Get");
                // A missing HTTP element leaves the list as it was and still returns true. The
                // first Get whose Load fails makes this return false, and Gets added before it
                // stay in the list.
                foreach (XElement thisGet in ieGet)
                {
                    //建立新的Get对象
                    Get newGet = new Get();
                    //执行Get的Load方法
                    if (newGet.Load(thisGet) == false)
                    {
                        return false;
                    }
                    //将对象添加到HTTP中
                    this.celGet.Add(newGet);
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
