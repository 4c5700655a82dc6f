using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using SYROBEX.MathTree.Parser;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.MathTree
{
	/// <summary>
	/// Базовый класс для математического выражения.
	/// </summary>
	[Serializable]
	public class BaseExpression : IExpression
	{
		public BaseExpression()
		{
		}

		/// <summary>
		/// Доступ к типу объекта.
		/// </summary>
		public virtual string TypeName
		{
			// Null means the expression has no type name; operations override this.
			get { return null; }
		}

		bool isBrecketed = false;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsBrecketed
		{
			get { return this.isBrecketed; }
			set { this.isBrecketed = value; }
		}

		/// <summary>
		/// <see cref="IExpression.MathType"/>
		/// </summary>
		public MathType MathType
		{
			get { return this.GetMathType(); }
		}

		/// <summary>
		/// Мотод для записи выражения в xmlNode
		/// </summary>
		/// <param name="doc">Здесь будет располагаться xmlNode</param>
		/// <returns>Возвращает xmlNode с данными</returns>
		public virtual XmlNode GetXml(XmlDocument doc)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Метод для заполнения атрибутов функции (выражения)
		/// </summary>
		/// <param name="collect">Коллекция атрибутов </param>
		/// <returns>Возвращает новое выражение с заполнеными аргументами.
		/// <br/>Каждый атрибут не меняет своего имени</returns>
		public virtual BaseExpression FillAttributes(List<IExpression> collect)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Возвращает коллекцию атрибутов этого выражения
		/// <br/>Если функция имеет только одни аргумент x(abstract atribute),
		/// то вернет коллекцию из одного элемента - x
		/// </summary>
		/// <returns>Коллекция атрибутов функции</returns>
		public virtual MathAttributeCollection GetAttributes()
		{
			throw new NotImplementedException();
		}


		/// <summary>
		/// Возвращает коллекцию дочерних маткомпонентов выражения
		/// </summary>
		/// <returns>Коллекция дочерних математических выражений</returns>
		public virtual List<IExpression> GetChilds()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Метод вызываемый при визуальном отображении объекта.
		/// Возвращает <see cref="IExpression.GetText"/>
		/// </summary>
		/// <returns>Возвращает текстовую строку связанную с объектом после выполнения выражения</returns>
		public override string ToString()
		{
			return GetText();
		}

		/// <summary>
		/// <see cref="IExpression.Clone"/>
		/// </summary>
		/// <returns></returns>
		public virtual IExpression Clone()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// <see cref="IExpression.GetText"/>
		/// </summary>
		/// <returns></returns>
		public virtual string GetText()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// <see cref="IExpression.Execute(MathAttributeCollection)"/>
		/// </summary>
		public virtual IExpression Execute(MathAttributeCollection attributes)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// <see cref="IExpression.Execute"/>
		/// </summary>
		public virtual IExpression Execute()
		{
			// Evaluating with an empty collection means only values already stored in the
			// attributes are used.
			return this.Execute(new MathAttributeCollection());
		}

		/// <summary>
		/// Возвращает MathType соответствующий данному выражению
		/// </summary>
		/// <returns></returns>
		protected virtual MathType GetMathType()
		{
			return null;
		}





		/// <summary>
		/// Rebuilds the tree, replacing every child equal to a with b. For attributes, equality
		/// compares names, so every same-named occurrence is replaced. The node is rebuilt through
		/// FillAttributes.
		/// </summary>
		internal BaseExpression Change(IExpression a, IExpression b)
		{
			List<IExpression> collect = GetChilds();
			List<IExpression> newCollect = new List<IExpression>();
			foreach (IExpression item in collect)
			{
				if (item.Equals(a))
				{
					newCollect.Add(b);
				}
				else if (item is BaseExpression)
				{
					BaseExpression _item = item as BaseExpression;
					_item = _item.Change(a, b);
					newCollect.Add(_item);
				}
				else
				{
					newCollect.Add(item);
				}
			}
			return this.FillAttributes(newCollect);
		}

		/// <summary>
		/// Разбор выражения из текстового представления.
		/// </summary>
		/// <param name="expressionStr">Математическое выражение</param>
		/// <returns>BaseExpression</returns>
		public static IExpression Parse(string expressionStr)
		{
			FunctionDictionary funcCollec = new FunctionDictionary();
			return Parse(expressionStr,
				new Dictionary<Guid, IExpression>(),
				funcCollec,
				new MathAttributeCollection());
		}

		/// <summary>
		/// Decides where an implicit multiplication sign is added, for example "2[" becomes "2*["
		/// and ")x" becomes ")*x".
		/// </summary>
		private static bool ifNeedPasteMult(char prevSim, char curSim)
		{
			if (Char.IsDigit(prevSim))
			{
				if (curSim == '{' || curSim == '[')
					return true;
			}
			if(Char.IsLetter(prevSim) || prevSim == ')'||
				prevSim == '}' || prevSim == ']')
			{
				if(curSim == '{' || curSim == '[')
					return true;
			}
			if(prevSim == ')' || prevSim == '}')
			{
				if (curSim == '{' || curSim == '(' || 
					Char.IsLetter(curSim) || Char.IsDigit(curSim))
					return true;
			}
			if (Char.IsDigit(curSim))
			{
				if (prevSim == ')' || prevSim == '}' || prevSim == ']')
					return true;
			}
			return false;
		}

		public static IExpression Parse(
			string expressionStr,
			Dictionary<Guid, IExpression> ExpressionLib,
			FunctionDictionary funcCollect,
			MathAttributeCollection gloalAttributeChache)
		{
			if (string.IsNullOrEmpty(expressionStr))
				return null;
			
			char prevSim = '\0';
			bool inBrackets = false;
			// Inserting "*" lengthens the string; the loop then reads the inserted character as
			// curSim on the next pass, so prevSim becomes '*' and no second insertion occurs.
			for (int i = 0; i < expressionStr.Length; i++)
			{
				char curSim = expressionStr[i];
				
				// Inside braces no multiplication is inserted. The flag turns on after the
				// character that follows '{', so '{' itself is not covered.
				if (curSim == '}')
					inBrackets = false; 
				if (prevSim == '{')
					inBrackets = true;

				if (!inBrackets && i != 0 && ifNeedPasteMult(prevSim, curSim))
				{
					expressionStr = expressionStr.Insert(i, "*");
				}

				prevSim = curSim;
			}

			IExpression expression = null;
			// The parser reads from a stream, so the text is written to memory first. The writer
			// must be flushed before the Scanner reads it.
			using (MemoryStream len = new MemoryStream())
			{
				using (TextWriter writer = new StreamWriter(len))
				{
					writer.Write(expressionStr);
					writer.Flush();

					Scanner scan = new Scanner(len);
					Parser.Parser pars = new Parser.Parser(scan);

					pars.tool = new EditBoxparserHelper(
						ExpressionLib,
						funcCollect,
						gloalAttributeChache);

					pars.Parse();
					// Any parse error aborts with the rewritten text, including inserted '*'
					// signs, not the input as typed.
					if (pars.errors.count > 0)
						throw new MathException("Can`t parse: \"" + expressionStr + "\"");
					expression = pars.tool.root;
					writer.Close();
				}
				len.Close();
			}
			return expression;
		}
	}
}
