using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System;
using System.Drawing.Design;
using SYROBEX.MathTree;
using SYROBEX.MathTree.Types;

namespace Chedit
{
    /// <summary>
    /// Графические стили точек.
    /// </summary>
    public enum CPointStyle
    {
        /// <summary>
        /// Круг оливкового цвета с рамкой.
        /// </summary>
        Circle,
        /// <summary>
        /// Небольшой красный квадрат.
        /// </summary>
        RedBox,
        /// <summary>
        /// Пользовательская иконка задается в свойстве PointIcon.
        /// </summary>
        Icon,
        /// <summary>
        /// Draws a small white circle, outlined with the chart line pen or in red when the chart
        /// has no parent control yet.
        /// </summary>
        light,
        /// <summary>
        /// The same as Circle.
        /// </summary>
        Round = Circle
    }
    /// <summary>
    /// Класс задает графику: цветовую палитру и стили точек.
    /// </summary>
    public class CpointOptions
    {
        CPointStyle style;
        Icon pointIcon;
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CpointOptions"/>.
        /// При инициализации способ отбражнения равен CPointStyle.Circle.
        /// </summary>
        public CpointOptions()
        {
            style = CPointStyle.Circle;
        }

        /// <summary>
        /// Задает способ отображения точек.
        /// </summary>
        public CPointStyle Style { get { return style; } set { style = value; } }
        /// <summary>
        /// Задает иконку для отображения точек если Style = CPointStyle.Icon.
        /// </summary>
        public Icon PointIcon { get { return pointIcon; } set { pointIcon = value; } }
    }
    /// <summary>
    /// Задает аппроксимирующую функцию на участке.
    /// </summary>
    public class Chart
    {
        Chedit chedit;
        private CpointOptions cpointOptions;
        IExpression expression;

        List<CPoint> points = new List<CPoint>();

        internal Chart()
        {
            points = new List<CPoint>();
        }
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="Chart"/>.
        /// </summary>
        /// <param name="points">Опорные точки по которым будет строиться график.</param>
        public Chart(CPoint[] points)
        {
            // The expression stays null until Update or AddPoint runs, so Draw skips the curve
            // until then.
            this.points.AddRange(points);
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="Chart"/>.
        /// </summary>
        /// <param name="expression">Экземпляр класса Expression, который описывает способ расчета всплеска.</param>
        public Chart(IExpression expression)
        {
            // The point list starts empty. The first AddPoint or Update replaces this expression
            // with the interpolation through the points.
            this.expression = expression;
        }

        private List<PointF> FindExtremums(Chedit parent)
        {
            List<PointF> coordinates = new List<PointF>();
            double ymax = parent.GetYmax();
            double xmin = parent.Xmin;
            double yxmin = F(xmin);

            if(!double.IsNaN(yxmin) && !double.IsInfinity(yxmin))
                coordinates.Add(new PointF((float)xmin, (float)yxmin));

            double xmax = parent.GetXmax();
            double yxmax = F(xmax);

            if(!double.IsNaN(yxmax) && !double.IsInfinity(yxmax))
                coordinates.Add(new PointF((float)xmax, (float)yxmax));

            // The step is derived from the control width. For example, Width 400 gives 20
            // intervals, and a range of 10 gives a step of 0.5.
            int changeAmountX = parent.Width / 20;
            double delta = parent.GetXmax() - parent.Xmin;
            double step = delta / changeAmountX;
            double currentPointX = parent.Xmin;
            double previousValue = yxmin;
            bool wasRising = true;
            
            PointF maxy = new PointF((float)xmax, (float)yxmax);
            PointF miny = new PointF((float)xmin, (float)yxmin);
            for (int i = 0; i <= changeAmountX; i++)
            {
                double currentValue = F(currentPointX);
                if (currentValue > maxy.Y)
                    maxy = new PointF((float)currentPointX, (float)currentValue);
                if (currentValue < miny.Y)
                    miny = new PointF((float)currentPointX, (float)currentValue);
                
                
                // Если значение выросло
                if (currentValue > previousValue)
                {
                    if (!wasRising)
                    {
                        // The first sample is at Xmin, which was already added above.
                        if (i > 0)
                            coordinates.Add(new PointF((float)currentPointX, (float)currentValue));
                    }
                    wasRising = true;
                }
                if (currentValue < previousValue)
                {
                    if (wasRising)
                    {
                        if (i > 0)
                            coordinates.Add(new PointF((float)currentPointX, (float)currentValue));
                    }
                    wasRising = false;
                }
                
                previousValue = currentValue;
                currentPointX += step;
            }

            // PointF equality is exact, so an extreme already collected is not added twice.
            if (!coordinates.Contains(miny))
                coordinates.Add(miny);
            if (!coordinates.Contains(maxy))
                coordinates.Add(maxy);

            // Only points inside the visible vertical range Ymin..Ymax are returned.
            List<PointF> retData = new List<PointF>();
            foreach (PointF p in coordinates)
                if (p.Y >= parent.Ymin && p.Y <= ymax)
                    retData.Add(p);

            return retData;
        }

        /// <summary>
        /// Вычисляет выражение с независимой переменной "x".
        /// </summary>
        /// <param name="x">Независимая переменная "x".</param>
        /// <returns>Результат вычисления.</returns>
        public double F(double x)
        {
            // This builds a new attribute collection on every call. Loops should use the overload
            // that reuses one.
            MathAttributeCollection attributes = new MathAttributeCollection();
            ScalarAttrInt variable = new ScalarAttrInt("x");
            attributes.Add(variable);
            return F(x, attributes, variable);
        }
        /// <summary>
        /// Вычисляет выражение с независимой переменной "x".
        /// Рекомендуется использовать при множественных вызовах, чтобы
        /// избежать пересоздания переменных при каждом вычислении.
        /// </summary>
        /// <param name="x">Независимая переменная "x".</param>
        /// <param name="attr">Дополнительные атрибуты (To Avoid Initialize).</param>
        /// <param name="variable">Переменная "x".</param>
        /// <returns>Результат вычислений.</returns>
        public double F(double x, MathAttributeCollection attr, ScalarAttrInt variable)
        {
            // variable must be the instance held in attr, or the expression will not see this x. A
            // result that is not a ScalarConstInt is reported as NaN, which callers treat as
            // undefined.
            variable.Value = new ScalarConstInt(x);
            ScalarConstInt result = expression.Execute(attr) as ScalarConstInt;
            if (result == null)
                return double.NaN;
            return result.ToDouble();
        }

        internal void Draw(Graphics g, Chedit parent)
        {
            Pen line = parent.Line.GetPen(3);
            // Storing the parent lets Update repaint it and LinePen resolve its pen. Point
            // options are taken from the parent only on the first Draw.
            chedit = parent;
            if (cpointOptions == null)
                cpointOptions = parent.PointOptions;
            Rectangle rect = parent.GraphicArea;
            double delta = parent.GetXmax()- parent.Xmin;
            double dx = parent.Dx;
            double dy = parent.Dy;

            // A negative minimum is shifted to zero before scaling. For example, Ymin = -5 and dy
            // = 10 map y = -5 to (-5 + 5) * 10 = 0, which is rect.Bottom.
            double downY = 0;
            if (parent.Ymin < 0)
            {
                downY = Math.Abs(parent.Ymin);
            }
            double leftX = 0;

            if (parent.Xmin < 0)
            {
                leftX = Math.Abs(parent.Xmin);
            }

            if (expression != null)
            {                

                MathAttributeCollection attributes = new MathAttributeCollection();
                ScalarAttrInt variable = new ScalarAttrInt("x");
                attributes.Add(variable);

                // The curve is sampled once every 5 pixels. Width 500 gives 100 samples. A width
                // under 5 gives no samples, so no curve is drawn.
                int sampleCount = parent.Width / 5;
                double step = delta / sampleCount;
                double currentPointX = parent.Xmin;
                Point lastPoint = Point.Empty;

                for (int i = 0; i < sampleCount; i++)
                {
                    double currentPointValue = F(currentPointX, attributes, variable);

                    // Undefined or out-of-int-range values are skipped before conversion.
                    // lastPoint is left unchanged, so the next segment bridges the gap.
                    if (double.IsInfinity(currentPointValue) || 
                        double.IsNaN(currentPointValue) || 
                        currentPointValue > int.MaxValue ||
                        currentPointValue < int.MinValue)
                    {
                        currentPointX += step;
                        continue;
                    }

                    // The scaled value is kept just outside the area, so it converts without
                    // overflow and is clamped below.
                    double scaledY = Math.Max(-1, Math.Min(rect.Height + 1, (currentPointValue + downY) * dy));
                    int y = rect.Bottom - Convert.ToInt32(scaledY);
                    int x = Convert.ToInt32(dx * (currentPointX + leftX) + rect.Left);
                    Point currentPoint = new Point(x, y);

                    // Off-screen values are clamped to the top or bottom edge of the drawing area.
                    if (y < rect.Top)
                        currentPoint = new Point(x, rect.Top);
                    if (y > rect.Bottom)
                        currentPoint = new Point(x, rect.Bottom);

                    // The first defined value starts the line; none is drawn from the empty point.
                    if (lastPoint != Point.Empty)
                    {
                        // A segment with both ends clamped to the same edge is not drawn, so
                        // off-range stretches leave no line along the border.
                        if (lastPoint.Y != currentPoint.Y || currentPoint.Y != rect.Top)
                            if (lastPoint.Y != currentPoint.Y || currentPoint.Y != rect.Bottom)
                                g.DrawLine(line, lastPoint, currentPoint);
                    }

                    lastPoint = currentPoint;
                    currentPointX += step;
                }
            }
            // Points are drawn after the curve so that they appear on top of it.
            if (points.Count > 0)
            {
                foreach (CPoint point in points)
                    point.Draw(g, rect, dx, dy, leftX, downY);

            }
        }

        /// <summary>
        /// Добавляет опорную точку по заданному <paramref name="x"/> координат. В случае, если данная координата вызывает
        /// недопустимую операцию (например преpывность функции) требуемая точка не будет добавлена.
        /// </summary>
        /// <param name="x">Координата по оси OX.</param>
        public void AddPoint(double x)
        {
            // Without an expression nothing is added. An x where the function is undefined is also
            // rejected.
            if (expression != null)
            {
                double y = F(x);
                if (double.IsInfinity(y) || double.IsNaN(y))
                    return;
                AddPoint(x, y);
            }
        }

        /// <summary>
        /// Добавляет опорную точку по заданному местоположению.
        /// </summary>
        /// <param name="x">Координата по оси OX.</param>
        /// <param name="y">Координата по оси OY.</param>
        public void AddPoint(double x, double y)
        {
            // Every addition rebuilds the interpolation through all the points.
            CPoint point = new CPoint(this, (float)x, (float)y);
            points.Add(point);
            Update();            
        }

        /// <summary>
        /// [Internal]
        /// Определяет, пересекает ли прямая, задавемая функцией заданую <paramref name="point">точку</paramref>.
        /// </summary>
        /// <param name="point">Проверяемая точка</param>
        /// <param name="corridor">Возможное отклонение пересечения выражением заданной <paramref name="point">точки</paramref>.</param>
        /// <returns>True, если точка попадает в коридор допустимых значений.</returns>
        public bool Contains(PointF point, double corridor)
        {
            double y = F(point.X);
            if (double.IsNaN(y) || double.IsInfinity(y))
                return false;

            // Only the vertical distance is compared, in real units.
            return Math.Abs(y - point.Y) <= corridor;
        }

        /// <summary>
        /// Находит точку графика в заданном месте экрана.
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <returns>Описание точки графика найденной в месте экрана. В случае неудачи возращает null.</returns>
        public CPoint FindPoint(int x, int y, Rectangle rect, double dx, double dy, double xMin, double yMin)
        {
            // When hit areas overlap, the first point in insertion order wins.
            PointF realPoint = Helper.ScreenToReal(new Point(x, y), rect, dx, dy, xMin, yMin);
            foreach (CPoint p in points)
            {
                if (p.Contains(realPoint, (float)dx, (float)dy))
                    return p;
            }
            return null;
        }

        /// <summary>
        /// Удаляет все точки и очищает связанные с ними значения.
        /// </summary>
        public void Clear()
        {
            points.Clear();
            this.expression = null;
            Update();
            
        }

        /// <summary>
        /// Определяет, имеет ли место быть совпадение точек (в пределах погрешности) и возвращает
        /// ссылку на совпавшую точку.
        /// </summary>
        public CPoint GetEqualsPoint(CPoint point, double Dx, double Dy)
        {
            // The tolerance is 10 pixels converted to real units. For example, Dx = 20 pixels per
            // unit gives 0.5. IndexOf skips the point itself. If the point is not in the list,
            // every point is a candidate.
            for (int i = 0; i < points.Count; i++)
            {
                if (points.IndexOf(point) != i)
                {
                    if (Math.Abs(points[i].Point.X - point.Point.X) <= 10 / Dx)
                    {
                        if (Math.Abs(points[i].Point.Y - point.Point.Y) <= 10 / Dy)
                        return points[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Удаляет точку.
        /// </summary>
        /// <param name="point">Описание точки для удаления.</param>
        public void RemovePoint(CPoint point)
        {
            // The expression is not rebuilt here, so the curve still passes through the removed
            // point until Update runs. Dispose detaches the point, so it must not be reused.
            points.Remove(point);
            point.Dispose();
        }

        /// <summary>
        /// Обновляет аппроксимирущую функцию графика.
        /// </summary>
        public void Update()
        {
            // chedit is set only by Draw. Before the first Draw, a change rebuilds the expression
            // without repainting.
            this.expression = LagranjInterpolation.GetFunction(CPoint.ConvertList(points));
            if (chedit != null)
                chedit.Invalidate();
        }

        /// <summary>
        /// Возвращает математическое описание участка.
        /// </summary>
        public IExpression Expression { get { return expression; } }

        /// <summary>
        /// Возвращает последние установленные параметры. По умолчанию Chedit.PointOptions
        /// </summary>
        public CpointOptions CpointOptions { get { return cpointOptions; } }

        internal Pen LinePen
        {
            get
            {
                // This is null until the chart has been drawn by a parent control.
                if (chedit == null)
                    return null;
                return chedit.Line.GetPen();
            }
        }
    }

}
