using System;
using System.ComponentModel;

using SYROBEX.MathTree.Types;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.MathTree
{
    /// <summary>
    /// Используемые функции
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    public class BaseFunction : IFunctionCollection
    {

        #region Перечисления

        /// <summary>
        /// Decides whether a function is listed as shown or hidden; GetFunctionsByFlag filters by
        /// it.
        /// </summary>
        public enum UsedStatus
        {
            View,
            Hide,
            To_Show = View,
            To_Hide = Hide
        }
        
        /// <summary>
        /// Описывает виджит для функций. Например, простая функция очень отличается от линии.
        /// </summary>
        [global::System.Serializable]
        
        public enum ViewTypes
        {
            Function,
            /// <summary>
            /// Двуместный конструкция "врезанная" между ближайшими левым и правым опреандами (1)
            /// </summary>
            BynaryOperator,
            /// <summary>
            /// Вид графического 
            /// </summary>
            GrapphicView,
            /// <summary>
            /// Вид прикрепляемой фигуры.
            /// Фигура - переносимый элемент, вложенный в метод.
            /// </summary>
            AttachmentShape,
            /// <summary>
            /// Переопределяет представление функции фигурой.
            /// Если член такого типа содержит иное представление, оно игнорируется
            /// Фигура трактуется, как представление выражения.
            /// </summary>
            OverrrideConvert2ShapeView,
            /// <summary>
            /// Жесткое указание фигуры и её размера.
            /// Потока свойств переопределения фигуры нет.
            /// Положительный эффект проявляется при манипуляции панельного содержимого фигуры, 
            /// когда присутствует чёткое указание фигуры, которую необходимо использовать для представления внутри панели.
            /// </summary>
            Hard,
            Default = Function,
            Operator = BynaryOperator,
            Graphic = GrapphicView,
            Attachment = AttachmentShape,
            OverrideToGraphic = OverrrideConvert2ShapeView,
            Line = BynaryOperator,
            Breaking = GrapphicView,
            SolidBreakingRight = AttachmentShape,
            SolidRight = Hard,
            Auto = GrapphicView
        }
        #endregion

        #region Разделение и именование в классе PropertyGrid

        private string groupName;

        #endregion
        
        #region Отображение в пользовательском интерфейсе
        
        /// <summary>
        /// Индекс используемый в ImageList для отображения функции на палитре
        /// </summary>
        private int imageIndex=1;

        private string hotChar="None";

        private bool showInPalette = true;
        #endregion

        #region Тип представления функции
        /// <summary>
        /// Определяет тип представления формулы
        /// </summary>
        private ViewTypes viewType;
        /// <summary>
        /// Тип фигуры. Если свойства viewType не равно ViewTypes..OverrideShape тип фигуры игнорируется
        /// </summary>
        private Type shapeType;
        #endregion

        #region Члены классов, описывающие функцию

        /// <summary>
        /// Имя функции
        /// </summary>
        private String name;
        /// <summary>
        /// Выражение, имитирующее функцию
        /// </summary>
        private BaseExpression expression;

        /// <summary>
        /// Коллекция параметров функции
        /// </summary>
        private MathAttributeCollection mparams;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Gives the function a placeholder name so GetName and Equals never see null from this
        /// constructor.
        /// </summary>
        public BaseFunction():base()
        {
            this.name = "qwer";
        }

        public BaseFunction(String funcName, BaseExpression funcExpression, MathAttributeCollection funcParams)
            : this()
        {
            name = funcName;
            expression = funcExpression;
            mparams = funcParams;
        }

        /// <summary>
        /// Does not chain to this(), so the parameters come from the expression; funcExpression
        /// must not be null.
        /// </summary>
        public BaseFunction(String funcName, BaseExpression funcExpression)
        {
            name = funcName;
            expression = funcExpression;
            mparams = funcExpression.GetAttributes();
        }

        public BaseFunction(String funcName, BaseExpression funcExpression, Type shapeType, ViewTypes vType)
            : this(funcName, funcExpression)
        {
            this.shapeType = shapeType;
            this.viewType = vType;

        }
        #endregion

        #region Свойства
        /// <summary>
        /// Флаг, указывающий на то что состояние элемента используется (View) или не используется (Hide)
        /// </summary>
        [DefaultValue(UsedStatus.View)]
        [Browsable(false)]
        public UsedStatus IsUsed { get; set; }
        /// <summary>
        /// Индекс элемента в ImageList для отображения в построителе
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Settings")]
        [DefaultValue(1)]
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
        /// Параметры функции
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MathAttributeCollection Mparams
        {
            get {return mparams; }
        }

        [DefaultValue(null)]
        public string GroupName 
        {
            get { return groupName; }
            set { groupName = value; } 
        }
        /// <summary>
        /// Выражение
        /// </summary>
        [Category("Expression")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseExpression Expression 
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public object UserFunction 
        {
            get
            {
                return userFunction;
            }
            
            set
            {
                // Values that are not IExpression are stored as null.
                userFunction = value as IExpression;
            }
        }

        /// <summary>
        /// Уникальное именя
        /// </summary>
        [Category("Expression")]
        [DefaultValue("")]
        public string Name 
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [Browsable(false)]
        public Type ShapeType
        {
            get { return shapeType; }
        }

        /// <summary>
        /// Тип представления функции
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ViewTypes ViewType
        {
            get { return viewType; }
            set { viewType = value; }
        }


        /// <summary>
        /// Возвращает особые символы для отображения функции в списке доступных функций для построения формулы.
        /// Значения определяют делегаты, которые на них подписываются.
        /// </summary>
        [Browsable(true), ReadOnly(true), Category("Settings")]
        public string HotChar
        {
            get
            {
                return hotChar;
            }
            set 
            {
                hotChar = value;
            }
        }

        private IExpression userFunction;

        #endregion

        #region Переписанные методы

        /// <summary>
        /// Equality and GetHashCode use the name alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is BaseFunction))
            {
                return false;
            }
            BaseFunction f = (BaseFunction)obj;

            if (f.name == this.name)
            {
                return true;
            }
            return false;

        }

        public override int GetHashCode()
        {
            return this.name == null ? 0 : this.name.GetHashCode();
        }

        public override string ToString()
        {
            if (mparams == null)
            {
                return this.GetName();
            }
            return String.Format("{0}({1})", name,mparams.ToString());
        }
        #endregion

        [Category("Settings")]
        public bool ShowInPalette
        {
            get
            {
                return showInPalette;
            }
            set
            {
                showInPalette = value;
            }
        }

        #region IFunctionCollection Members

        public string GetName()
        {
            return name;
        }
        #endregion
    }
}
