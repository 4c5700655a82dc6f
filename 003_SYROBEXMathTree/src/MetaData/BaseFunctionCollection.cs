using System.Collections.Generic;
using System.ComponentModel;

using Microsoft.CSharp;
using System.CodeDom.Compiler;


namespace SYROBEX.MathTree.MetaData
{
    /// <summary>
    /// Базовый абстрактный класс для описания элемента коллекции IFunctionCollection
    /// Является коллекцией функций
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    public abstract class BaseFunctionCollection:IFunctionCollection
    {
        /// <summary>
        /// Возвращает набор функций предоставляемых коллекцией
        /// </summary>
        /// <returns></returns>
        abstract public BaseFunction[] GetList();


        /// <summary>
        /// Индекс картинки используемый в построителе формул для 
        /// вывода функций, содержащихся в данной коллекции
        /// </summary>
        [Browsable(true)]
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                imageIndex = value;
            }
        }
        /// <summary>
        /// Имя коллекции функций
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get 
            {
                return name;
            }
        }

        /// <summary>
        /// Имя коллекции функций
        /// </summary>
        public string GetName()
        {
            return name;
        }


        /// <summary>
        /// Имя коллекции
        /// </summary>
        protected string name="";
        /// <summary>
        /// Индекс картинки
        /// </summary>
        private int imageIndex=-1;


        /// <summary>
        /// Позволяет вернуть список функций, которые перечислены в этой коллекции и
        /// помеченны одним (соответствующем) значением (флагом).
        /// </summary>
        /// <param name="usedFlag"></param>
        /// <returns></returns>
        public List<BaseFunction> GetFunctionsByFlag(BaseFunction.UsedStatus usedFlag)
        {
            // Calls GetList again on every call and keeps the list order.
            List<BaseFunction> res = new List<BaseFunction>();
            
            foreach (BaseFunction bf in GetList())
            {
                if (bf.IsUsed == usedFlag)
                {
                    res.Add(bf);
                }
            }
            return res;
        }
        #region Конструкторы

        protected BaseFunctionCollection()
            : base()
        { }
        #endregion

    }
}
