using System;
using System.Collections.Generic;
using SYROBEX.BaseShape;
using System.Windows.Forms;
using System.Drawing;
using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX
{
    /// <summary>
    /// Описывает методы для работы с буфером обомена
    /// </summary>
    internal class DataObjectHelper
    {
        /// <summary>
        ///  Конвертирует коллекцию объектов отрисовки в объект данных
        /// </summary> 
        public static DataObject ConvertToDataObject(ShapeCollection[] collection, Metadata metadata, LayoutOptions loptions)
        {
            // Null or empty input yields null rather than an empty DataObject.
            if (collection == null || collection.Length == 0)
                return null;
            DataObject result = new DataObject();
            object data = null;
            // A single line is stored as a plain ShapeCollection and several lines as an array.
            // ConvertToShapeCollection accepts both forms.
            if (collection.Length == 1)
                data = collection[0];
            else
                data = collection;
            result.SetData("Math", data);
            // A single line is also stored as its expression, which ConvertToShapeCollection
            // reads when no "Math" data is present.
            if (collection.Length == 1)
                result.SetData("Expression", ConvertToExpression(collection[0], metadata));
            // The image format is added only when the shapes have a non-zero size, and it is drawn
            // on a white background.
            Image img = DataObjectHelper.ConvertShapes2Image(collection, loptions, Color.White);
            if (img != null)
                result.SetImage(img);
            return result;
        }

        /// <summary>
        /// Сконвертировать коллекцию объектов отрисовки в изображение
        /// </summary> 
        public static Image ConvertShapes2Image(ShapeCollection[] collection, LayoutOptions loptions, Color backgraund)
        {
            // Height is the sum of each line's lowest bottom edge, plus LineSpacing between lines.
            // Width is the largest sum of shape widths on one line. For example, two lines with
            // bottoms at 20 and 30 and a spacing of 5 give a height of 20 + 5 + 30 = 55.
            int height = 0;
            int width = 0;
            int minx = int.MaxValue;
            int miny = int.MaxValue;
            for (int i = 0; i < collection.Length; i++)
            {
                ShapeCollection sc = collection[i];
                int maxH = 0;
                int rowWidth = 0;
                foreach (ShapeBase sb in sc)
                {
                    minx = Math.Min(sb.Location.X, minx);
                    miny = Math.Min(sb.Location.Y, miny);
                    maxH = Math.Max(sb.Location.Y + sb.Size.Height, maxH);
                    rowWidth += sb.Size.Width;
                }
                height += maxH;
                if (i != 0)
                    height += loptions.LineSpacing;
                width = Math.Max(rowWidth, width);
            }
            // A zero-sized Bitmap cannot be created, so empty input returns no image.
            if (width == 0 || height == 0)
                return null;
            Image img = new Bitmap(width, height);
            Graphics gr = Graphics.FromImage(img);
            gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            gr.Clear(backgraund);
            int lastY = 0;
            foreach (ShapeCollection sc in collection)
            {
                int maxY = 0;
                foreach (ShapeBase sb in sc)
                {
                    // Shapes are shifted by the smallest X and Y so the top-left shape lands at
                    // the origin. Each line is also moved down by the accumulated lastY.
                    sb.Draw(gr, true, new Point(sb.Location.X - minx, sb.Location.Y + lastY - miny));
                    maxY = Math.Max(maxY, sb.Location.Y + sb.Size.Height);
                }
                lastY += loptions.LineSpacing + maxY;
            }
            // The Graphics object is released here. The caller owns the returned image.
            gr.Dispose();
            return img;
        }

        /// <summary>
        /// Сконвертировать объект данных в коллекцию объектов отрисовки
        /// </summary> 
        public static ShapeCollection[] ConvertToShapeCollection(DataObject data, Metadata metadata)
        {
            // The "Math" format takes priority over "Expression".
            object o = data.GetData("Math");
            if (o != null)
            {
                if (o is ShapeCollection)
                    return new ShapeCollection[] { o as ShapeCollection };
                else if (o is ShapeCollection[])
                    return o as ShapeCollection[];
            }

            o = data.GetData("Expression");
            if (o != null && o is IExpression)
            {
                return new ShapeCollection[] { Expression2ShapeConvertor.ConvertMathTree2MathView(o as IExpression, metadata) };
            }
            // Returns an empty array, not null, when neither format is present.
            return new ShapeCollection[0];
        }

        /// <summary>
        /// Сконвертировать коллекцию объектов отрисовки в выражение
        /// </summary> 
        private static IExpression ConvertToExpression(ShapeCollection collection, Metadata metadata)
        {
            // Joins the parsing keys of all shapes into one text. Shapes that return a non-empty
            // guid also have their subtree parsed and stored under that guid for the parser. A
            // repeated guid throws on Add. Any parse error, in a subtree too, is swallowed and
            // gives null.
            MathAttributeCollection attrcol = new MathAttributeCollection();
            string contentMath = string.Empty;
            Dictionary<Guid, IExpression> functionCollections = new Dictionary<Guid,IExpression>();
            IExpression res = null;
            try
            {
                foreach (ShapeBase sb in collection)
                {
                    Guid guid = Guid.Empty;
                    string key = sb.GetParsingKey(out guid);
                    contentMath += key;
                    if (!guid.Equals(Guid.Empty))
                    {
                        IExpression expr = sb.Parse(attrcol);
                        functionCollections.Add(guid, expr);
                    }
                }
                res = BaseExpression.Parse(contentMath, functionCollections, metadata.FunctionDictionary, attrcol);
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Скопировать в буфер обмена DataObject формата SYROBEX
        /// </summary>
        public static void CopyToClipboard(DataObject data)
        {
            Clipboard.SetDataObject(data);
        }
        /// <summary>
        /// Скопировать из буфера обмена DataObject формата SYROBEX
        /// </summary>
        public static DataObject PasteFromClipboard()
        {
            return Clipboard.GetDataObject() as DataObject;
        }
    }
}
