/*
 * Collects Operation objects from the OperationsMetadata element of a capabilities root. Load
 * finds the first direct child of the root whose local name is OperationsMetadata. It builds one
 * Operation per direct Operation child and appends each after that Operation's Load returns true.
 * The list behind the array property is shared by the constructors, the setter and Load; only the
 * setter's null branch clears it, so repeated loads add further entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BraleMex.ArcGIS.WebTiledLayerExtension.WMTSConfiguration
{
    public class OperationsMetadata
    {
        #region 私有变量
        /// <summary>
        /// Every constructor leaves this non-null, and the setter's null branch replaces it with an
        /// empty list.
        /// </summary>
        private List<Operation> celOperation;
        #endregion

        #region 公共属性
        /// <summary>
        /// 获取或设置Operation集合
        /// </summary>   
        public Operation[] CELOperation
        {
            // Each call builds a new array, so writes into it do not reach the list, though the
            // Operation objects are shared.
            get
            {
                if (this.celOperation != null)
                {
                    return this.celOperation.ToArray();
                }
                else
                {
                    return null;
                }
            }

            set
            {

                // Setting an array appends it, so an object holding two operations that is given
                // an array of three ends with five. Only null clears.
                if (value != null)
                {
                    if (this.celOperation == null)
                    {
                        this.celOperation = new List<Operation>();
                    }
                    foreach (Operation thisOperation in value)
                    {
                        this.celOperation.Add(thisOperation);
                    }
                }
                else
                {
                    this.celOperation = new List<Operation>();
                }
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// OperationsMetadata的默认构造函数OperationsMetadata()
        /// </summary>
        public OperationsMetadata()
        {
            celOperation = new List<Operation>();
        }
        /// <summary>
        /// OperationsMetadata带参构造函数OperationsMetadata(Operation[] celOperation)
        /// </summary>
        /// <param name="celOperation">Operation集合</param>
        public OperationsMetadata(Operation[] celOperation)
        {
            if (celOperation != null)
            {
                // Still null at this point in the constructor, so the list is always created here
                // before the array is copied.
                if (this.celOperation == null)
                {
                    this.celOperation = new List<Operation>();
                }
                foreach (Operation thisOperation in celOperation)
                {
                    this.celOperation.Add(thisOperation);
                }
            }
            else
            {
                this.celOperation = new List<Operation>();
            }
        }

        #endregion

        #region 内部方法
        #region Load：用指定OperationsMetadata元素对象给Operation中各Operation属性赋值

        /// <summary>
        /// 用指定OperationsMetadata元素对象给OperationsMetadata中各Operation属性赋值
        /// </summary>
        /// <param name="parentElement">父元素,是WMTS能力文件根元素</param>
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
               // Matching by local name accepts ows:OperationsMetadata. Only direct children of
               // the root are checked, and the first one wins.
               thisElement = parentElement.Elements()
                                       .Where(x => { return x.Name.LocalName == "OperationsMetadata"; })
                                       .First(); 
            }
            catch
            {
                thisElement = null;
            }
            
            //判断是否自身元素为空
            if (thisElement != null)
            {
                //如果不为空则遍历每个OperationsMetadata下含有的Operation元素
                IEnumerable<XElement> ieOperation = thisElement.Elements().Where(
                    x => x.Name.LocalName == "Operation");
                // A root without OperationsMetadata returns true with the list unchanged.
                // Operations are added in document order. Operation.Load fails only on a null
                // element or when its DCP fails, and that stops the loop with false, keeping the
                // operations added before it.
                foreach (XElement thisOperation in ieOperation)
                {
                    //建立新的Operation对象
                    Operation newOperation = new Operation();
                    //执行Operation的Load方法
                    if (newOperation.Load(thisOperation) == false)
                    {
                        return false;
                    }
                    //将对象添加到OperationsMetadata中
                    this.celOperation.Add(newOperation);
                }
            }
            //返回
            return true;
        }
        #endregion
        #endregion
    }
}
