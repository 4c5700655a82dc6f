using System;
using System.Xml;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Base Constate
	/// </summary>
	[Serializable]
	public class BaseConst : IExpression
	{
		public BaseConst(MathType constType)
		{
			this.mathType = constType;
		}

		protected MathType mathType;
		/// <summary>
		/// <see cref="IExpression.MathType"/>
		/// </summary>
		public MathType MathType
		{
			get { return this.mathType; }
		}

		/// <summary> <see cref="IExpression.GetXml"/> </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		public virtual XmlNode GetXml(XmlDocument doc)
		{
			throw new NotImplementedException("Method is not implemented");
		}

		/// <summary>
		/// <see cref="IExpression.Clone"/>
		/// </summary>
		/// <returns></returns>
		public virtual IExpression Clone()
		{
			// The base clone copies only the type; subclasses with data must override it.
			return new BaseConst(this.mathType.Clone());
		}

		/// <summary>
		/// <see cref="IExpression.GetText()"/>
		/// </summary>
		/// <returns></returns>
		public virtual string GetText()
		{
			throw new NotImplementedException("У метода GetText должна быть дочерняя реализация ");
		}

		/// <summary>
		/// <see cref="IExpression.Execute"/>
		/// </summary>
		/// <returns></returns>
		public virtual IExpression Execute()
		{
			// A constant evaluates to itself, so Execute returns the same instance, not a copy.
			return this;
		}

		/// <summary>
		/// <see cref="IExpression.Execute(MathAttributeCollection)"/>
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public virtual IExpression Execute(MathAttributeCollection attributes)
		{
			return this;
		}


	}
}
