/*
 * Keeps an ordered list of expressions and adds by-name access to the values of its attribute
 * entries, besides plain index access. Name lookups scan from the end, so when several attributes
 * share a name, the one added last wins, and entries that are not attributes are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Коллекция математических выражений
	/// </summary>
	[Serializable]
	public class ExpressionCollection : ICollection
	{
		List<IExpression> collection = new List<IExpression>();

		public void Add(IExpression expression)
		{
			this.collection.Add(expression);
		}

		public int Count
		{
			get { return collection.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return this.collection.GetEnumerator();
		}

		public object SyncRoot
		{
			get { return ((ICollection)this.collection).SyncRoot; }
		}

		public bool IsSynchronized
		{
			get { return true; }
		}

		public void CopyTo(Array array, int index)
		{
			// The target's current contents are read into a typed buffer first, so elements
			// outside the copied range survive when the buffer is copied back; a non-IExpression
			// element makes the cast throw.
			IExpression[] expressionArray = new IExpression[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				expressionArray[i] = (IExpression)array.GetValue(i);
			}
			this.collection.CopyTo(expressionArray, index);
			Array.Copy(expressionArray, array, array.Length);
		}

		public IExpression this[int index]
		{
			get { return this.collection[index]; }
			set { this.collection[index] = value; }
		}

		public IExpression this[BaseAttribute attr]
		{
			get { return this.GetExpression(attr.Name); }
			set { this.SetExpression(attr.Name, value); }
		}

		public IExpression this[string attrName]
		{
			get { return GetExpression(attrName); }
			set { SetExpression(attrName, value); }
		}

		private IExpression GetExpression(string attrName)
		{
			// Returns the attribute's Value rather than the attribute, so a valueless attribute
			// and an unknown name both yield null.
			for(int i = this.collection.Count - 1; i >= 0 ; i--)
			{
				IExpression ex = this.collection[i];
				if (ex is BaseAttribute)
				{
					BaseAttribute attr = ex as BaseAttribute;
					if (attr.Name == attrName)
						return attr.Value;
				}
			}
			return null;
		}

		private void SetExpression(string attrName, IExpression valueExpression)
		{
			// An unknown name changes nothing; no entry is added.
			for (int i = this.collection.Count - 1; i >= 0; i--)
			{
				IExpression ex = this.collection[i];
				if (ex is BaseAttribute)
				{
					BaseAttribute attr = ex as BaseAttribute;
					if (attr.Name == attrName)
					{
						attr.Value = valueExpression;
						return;
					}
				}
			}
		}

	}
}
