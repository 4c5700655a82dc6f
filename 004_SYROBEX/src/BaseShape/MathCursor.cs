using System;
using System.Windows.Forms;
using System.Drawing;

namespace SYROBEX.BaseShape
{
    /// <summary>
    /// Virtual edit cursor. The static Cursor instance is shared by all editors. Blinking uses a
    /// Windows Forms timer, so ticks run on the UI thread.
    /// </summary>
    public class MathCursor
    {
        private EventHandler positionChange = null;
        /// <summary>
        /// Произошло изменение положения курсора
        /// </summary> 
        public event EventHandler PositionChange
        {
            add { positionChange += value; }
            remove { positionChange -= value; }
        }

        #region Cursors
        /// <summary>
        /// Доступные положеня виртуального курсора
        /// </summary>
        public enum Cursors
        {
            None,       //Не определён
            Left,       //Слева объекта
            Right,      //Справа обьекта
            Bound       //Рамка объекта
        }
        #endregion

        /// <summary>
        /// This instance is created when the type is first used, and that starts the blink timer.
        /// </summary>
        public static MathCursor Cursor = new MathCursor();

        #region  Timer Cursor

        private bool isShow = true;         //Отображать ли курсор
        private bool blinkVisible = true;   //Мигает ли курсор
        private Timer timer = new Timer();  //Таймер для мигания курсора
        /// <summary>
        /// Конструктор класса курсора
        /// </summary>
        public MathCursor()
        {
            // Each blink phase lasts 400 ms: 400 ms shown, then 400 ms hidden.
            timer.Interval = 400;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }
        /// <summary>
        /// Обработчик срабатывания таймера событий эелментов курсора
        /// </summary> 
        private void timer_Tick(object sender, EventArgs e)
        {
            // The blink state keeps toggling even while no shape has focus.
            blinkVisible = !blinkVisible;
            if (focusedShape != null)
                focusedShape.InvalidateCursor(blinkVisible);
        }

        #endregion

        private ShapeBase focusedShape = null;      //На каком элементе сфокусирован виртуальный курсор
        /// <summary>
        /// На каком элементе сфокусирован виртуальный курсор
        /// </summary>
        public ShapeBase FocusedShape
        {
            get { return focusedShape; }
            set { CursorChanged(focusedShape, value); }
        }
        private Cursors type = Cursors.Left;        //С какой стороны обьекта расположен виртуальный курсор
        /// <summary>
        /// С какой стороны обьекта расположен виртуальный курсор
        /// </summary>
        public Cursors Type
        {
            get { return type; }
            set { type = value; }
        }        
        /// <summary>
        /// Отображать ли курсор
        /// </summary>
        public bool IsShow
        {
            get{ return isShow; }
            set{ isShow = value; }
        }
        /// <summary>
        /// Фокус курсора изменился
        /// </summary> 
        private void CursorChanged(ShapeBase old, ShapeBase newShape)
        {
            // Assigning null is ignored, so focus cannot be cleared through FocusedShape.
            if (newShape == null)
                return;
            focusedShape = newShape;
            // The previous shape is repainted so the cursor is no longer drawn there.
            if (old != null)
            {
                old.InvalidateCursor(true);
                old.Invalidate();
            }
            // A focus change always puts the cursor to the right of the new shape, overriding the
            // current Type.
            type = Cursors.Right;
            newShape.Invalidate();
            // The event is raised with a null sender.
            if (positionChange != null)
                positionChange(null, new EventArgs());
        }
        /// <summary>
        /// Получить глобальные координаты курсора
        /// </summary> 
        public Point GetGlobalLocation()
        {
            if (focusedShape == null)
                return new Point(0,0);
            // Left and Bound both use the shape's left-hand location.
            if (type == Cursors.Right)
                return focusedShape.GetGlobalLocationRight();
            else
                return focusedShape.GetGlobalLocation();
            
        }
        /// <summary>
        /// Получить высоту объекта, на котором находится курсор
        /// </summary> 
        public int GetShapeHeight()
        {
            if (focusedShape == null)
                return 0;
            return focusedShape.Size.Height;
        }
        /// <summary>
        /// Получить объекты, находящиеся слева и справа курсора
        /// </summary> 
        public static void GetLeftAndRightShapes(out ShapeBase leftShape, out ShapeBase rightShape)
        {
            leftShape = null;
            rightShape = null;
            // A hidden or unfocused cursor reports no neighbours. A Bound cursor also leaves both
            // neighbours null.
            if (!Cursor.IsShow || Cursor.FocusedShape == null)
                return;
            switch (Cursor.Type)
            {
                case Cursors.Right:
                    leftShape = Cursor.FocusedShape;
                    rightShape = leftShape.Right;
                    break;
                case Cursors.Left:
                    rightShape = Cursor.FocusedShape;
                    leftShape = rightShape.Left;
                    break;
            }
        }
    }
}
