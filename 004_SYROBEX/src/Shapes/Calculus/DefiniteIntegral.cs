/*
 * On-screen shape for a definite integral, extending the indefinite-integral shape with two
 * editable boxes for the upper and lower limits. The boxes cannot be deleted, and once the
 * integral's font exceeds 10 points they draw with a font five points smaller. Layout puts the
 * upper box at the top and the lower box at the bottom of the base size. Parse turns the
 * integrand, the variable and both limits into a MathTree DefiniteIntegral.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYROBEX.BaseShape;
using SYROBEX.MathTree;

namespace SYROBEX.Shapes.Calculus
{
	/// <summary>
	/// ”ниверсальное определенное интегрирование
	/// </summary>
	[Serializable]
	class DefiniteIntegral : IndefiniteIntegral
	{
        #region  онструктор

        /// <summary>
        /// инициализаци€ класса
        /// </summary>

        private EditBox upperLimit;
        private EditBox lowerLimit;
        // The limits' smaller font, made again only when the integral's own font changes.
        [NonSerialized]
        private Font extentFont;

        /// <summary>
        /// Both limit boxes take their font from GetExtentFont and are added as children of this
        /// shape.
        /// </summary>
        public DefiniteIntegral()
        {
            this.upperLimit = new EditBox();
            this.upperLimit.IsDeletable = false;
            this.upperLimit.VertLayout = ShapeBase.VerticalLayout.None;
            this.upperLimit.SetFontHandler(new SYROBEX.BaseShape.EditBox.FontHandler(this.GetExtentFont));
            this.lowerLimit = new EditBox();
            this.lowerLimit.IsDeletable = false;
            this.lowerLimit.VertLayout = ShapeBase.VerticalLayout.None;
            this.lowerLimit.SetFontHandler(new SYROBEX.BaseShape.EditBox.FontHandler(this.GetExtentFont));

			Add(upperLimit);
			Add(lowerLimit);
        }
        #endregion

        /// <summary>
        /// Example: a 14-point font gives 9-point limits, while a 10-point or smaller font is
        /// returned unchanged. The cached font is rebuilt only when its size or name no longer
        /// matches the integral's font.
        /// </summary>
        protected Font GetExtentFont()
        {
            if (Font.Size > 10 && (extentFont == null || extentFont.Size != Font.Size - 5 || extentFont.Name != Font.Name))
                extentFont = new Font(Font.FontFamily, Font.Size - 5);
            return  Font.Size > 10 ? extentFont : Font;
        }

        #region IFunctionCollection Members

        /// <summary>
        /// Needs at least four child groups and throws on fewer. The whole list also goes to
        /// base.SetChilds; index 2 fills the upper limit and index 3 the lower, each cleared first
        /// so repeated calls replace rather than append.
        /// </summary>
        public override void  SetChilds(System.Collections.Generic.List<SYROBEX.BaseShape.ShapeCollection> newChilds)
        {
 	       if(newChilds.Count < 4)
                throw new Exception("Недостаточно аргументов");
            base.SetChilds(newChilds);
            upperLimit.Childs.Clear();
            upperLimit.AddRange(newChilds[2]);
            lowerLimit.Childs.Clear();
            lowerLimit.AddRange(newChilds[3]);
        }

        #endregion


        #region —лужебные методы класса

        /// <summary>
        /// Places the limits after the base size is known, half a font height in from the left,
        /// with the lower box's bottom on the bottom of that size; the null checks cover calls made
        /// before the boxes exist.
        /// </summary>
        protected override Size CalcItSize()
        {
            Size calcSize = base.CalcItSize();

            if (upperLimit != null)
				upperLimit.Location = new Point(Font.Height / 2, 0);

            if (lowerLimit != null)
				lowerLimit.Location = new Point(Font.Height / 2, calcSize.Height - lowerLimit.Size.Height);

            return calcSize;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The upper limit is passed before the lower one.
        /// </summary>
        public override MathTree.IExpression Parse(MathTree.MathAttributeCollection attributeCache)
        {
            return new SYROBEX.MathTree.Functions.DefiniteIntegral(
                this.mainValue.Parse(attributeCache),
                this.varIntegral.Parse(attributeCache) as BaseAttribute,
                this.upperLimit.Parse(attributeCache),
                this.lowerLimit.Parse(attributeCache));
        }
        #endregion
	}
}
