using System;
using SYROBEX.MathTree.Types;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Базовый именной комонент математического выражения.
	/// Содержит в себе математическое значение и имя
	/// </summary>
	[Serializable]
	public class BaseAttribute : IExpression
	{
		/// <summary>
		/// The name is stored without validation; call ValidateAttributeName first if the name
		/// comes from user input.
		/// </summary>
		public BaseAttribute(MathType attrType, string attrName)
		{
			mathType = attrType;
			name = attrName;
		}

		public BaseAttribute()
		{
			mathType = new MathType();
			name = GenerateAttributeName();
		}

		protected MathType mathType;
		
		private string	name;
		private IExpression value = null;

		public IExpression Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
		
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Инициализированно ли значение атрибута
		/// </summary>
		public bool IsHaveValue
		{
			get {
				return isHaveValue();
			}
		}
		/// <summary>
		/// Only a constant counts as a value; an attribute bound to another attribute or to an
		/// expression reports false.
		/// </summary>
		private bool isHaveValue()
		{
			if (this.value != null && this.value is BaseConst)
				return true;
			return false;
		}

		public MathType MathType
		{
			get { return this.mathType; }
		}

		/// <summary>
		/// <see cref="IExpression.GetText"/>
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return GetText();
		}

		/// <summary>
		/// Hashes the text, which for an attribute is its name, so the hash agrees with Equals,
		/// which compares names only.
		/// </summary>
		public override int GetHashCode()
		{
			return this.GetText().GetHashCode();
		}

		/// <summary>
		/// Возвращает true если переданый атрибут имеет то же имя что и this
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is BaseAttribute))
				return false;
			BaseAttribute _obj = obj as BaseAttribute;
			if (_obj.name == this.name)
				return true;
			return false;
		}

		/// <summary>
		/// <see cref="IExpression.Clone"/>
		/// </summary>
		/// <returns></returns>
		public virtual IExpression Clone()
		{
			// The clone keeps the name and a copy of the type but drops Value.
			return new BaseAttribute(this.mathType.Clone(), this.name);
		}

		/// <summary>
		/// <see cref="IExpression.GetText"/>
		/// </summary>
		/// <returns></returns>
		public virtual string GetText()
		{
			return this.name;
		}

		/// <summary>
		/// <see cref="BaseExpression.Execute()"/>
		/// </summary>
		/// <returns></returns>
		public virtual IExpression Execute()
		{
			// Follows chains of attributes down to the final value, then evaluates it if it is an
			// expression.
			IExpression res = this.GetFinallyValue();
			if (res is BaseExpression)
			{
				return ((BaseExpression) res).Execute();
			}
			return res;
		}

		/// <summary>
		/// Для атрибута с пустым значением возвращает this.
		/// <br/>Для атрибута имеющего значением другой атрибут, вернет значение
		/// это-го атрибута получаемое через рекурсивный вызов GetFinallyValue.
		/// <br/>Для атрибута не имеющего значения вернет this.
		/// </summary>
		/// <returns></returns>
		internal IExpression GetFinallyValue()
		{
			// Recursion has no cycle check, so an attribute chain that loops back on itself
			// overflows the stack.
			if (this.Value == null)
				return this;
			else if (this.Value is BaseAttribute)
				return ((BaseAttribute)this.Value).GetFinallyValue();
			else
				return this.Value;
		}

		/// <summary>
		/// <see cref="BaseExpression.Execute(MathAttributeCollection)"/>
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public virtual IExpression Execute(MathAttributeCollection attributes)
		{
			// A same-named attribute in the passed collection takes priority over this attribute's
			// own value.
			BaseAttribute attr = attributes.GetAttributeByName(this.Name);
			if (attr != null)
				return attr.Execute();
			else
				return this.Execute();
		}

		public static bool ValidateAttributeName(string name, bool throwException)
		{
			if (string.IsNullOrEmpty(name))
			{
				if (throwException)
					throw new InvalidNameException("function name can`t by empty");
				return false;
			}
			if (!Char.IsLetter(name[0]))
			{
				if (throwException)
					throw new InvalidNameException("first character of the function name must be a letter");
				return false;
			}
			// Index 0 is checked again here; it already passed the letter test, so it passes this
			// one too.
			for (int i = 0; i < name.Length; i++)
			{
				if (!Char.IsLetterOrDigit(name[i]))
				{
					if (throwException)
						throw new InvalidNameException(
							String.Format("function name can`t contains simbol '{0}'",
							name[i]));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// One generator for all names: new ones seeded by the clock in quick succession would
		/// repeat the same name.
		/// </summary>
		private static readonly Random rnd = new Random();

		public static string GenerateAttributeName()
		{
			char[] chars =
			{ 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'x', 'y',  'z', 'p' };
			// The first character comes only from the first nine entries and the second from the
			// first ten, so 'z' and 'p' never lead. Example result: "bxh3".
			return String.Format("{0}{1}{2}{3}",
				chars[rnd.Next() % 9],
				chars[rnd.Next() % 10],
				chars[rnd.Next() % 11],
				rnd.Next() % 5);
		}
	}
}
