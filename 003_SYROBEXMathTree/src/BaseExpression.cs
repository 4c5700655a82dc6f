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
					newCollect.Add((item as BaseExpression).Change(a, b));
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
			return Parse(expressionStr,
				new Dictionary<Guid, IExpression>(),
				new FunctionDictionary(),
				new MathAttributeCollection());
		}

		/// <summary>
		/// Decides where an implicit multiplication sign is added, for example "2[" becomes "2*["
		/// and ")x" becomes ")*x".
		/// </summary>
		private static bool ifNeedPasteMult(char prevChar, char curChar)
		{
			if (Char.IsDigit(prevChar))
			{
				if (curChar == '{' || curChar == '[')
					return true;
			}
			if(Char.IsLetter(prevChar) || prevChar == ')'||
				prevChar == '}' || prevChar == ']')
			{
				if(curChar == '{' || curChar == '[')
					return true;
			}
			if(prevChar == ')' || prevChar == '}')
			{
				if (curChar == '{' || curChar == '(' || 
					Char.IsLetter(curChar) || Char.IsDigit(curChar))
					return true;
			}
			if (Char.IsDigit(curChar))
			{
				if (prevChar == ')' || prevChar == '}' || prevChar == ']')
					return true;
			}
			return false;
		}

		public static IExpression Parse(
			string expressionStr,
			Dictionary<Guid, IExpression> expressionLib,
			FunctionDictionary funcCollect,
			MathAttributeCollection globalAttributeCache)
		{
			if (string.IsNullOrEmpty(expressionStr))
				return null;
			
			char prevChar = '\0';
			bool inBrackets = false;
			// Inserting "*" lengthens the string; the loop then reads the inserted character as
			// curChar on the next pass, so prevChar becomes '*' and no second insertion occurs.
			for (int i = 0; i < expressionStr.Length; i++)
			{
				char curChar = expressionStr[i];
				
				// Inside braces no multiplication is inserted. The flag turns on after the
				// character that follows '{', so '{' itself is not covered.
				if (curChar == '}')
					inBrackets = false; 
				if (prevChar == '{')
					inBrackets = true;

				if (!inBrackets && i != 0 && ifNeedPasteMult(prevChar, curChar))
				{
					expressionStr = expressionStr.Insert(i, "*");
				}

				prevChar = curChar;
			}

			IExpression expression = null;
			// The parser reads from a stream, so the text is written to memory first. The writer
			// must be flushed before the Scanner reads it.
			using (MemoryStream stream = new MemoryStream())
			{
				using (TextWriter writer = new StreamWriter(stream))
				{
					writer.Write(expressionStr);
					writer.Flush();

					Scanner scanner = new Scanner(stream);
					Parser.Parser parser = new Parser.Parser(scanner);

					parser.tool = new EditBoxparserHelper(
						expressionLib,
						funcCollect,
						globalAttributeCache);

					parser.Parse();
					// Any parse error aborts with the rewritten text, including inserted '*'
					// signs, not the input as typed.
					if (parser.errors.count > 0)
						throw new MathException("Can`t parse: \"" + expressionStr + "\"");
					expression = parser.tool.root;
					writer.Close();
				}
				stream.Close();
			}
			return expression;
		}
	}
}
