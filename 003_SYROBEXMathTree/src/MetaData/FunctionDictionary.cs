using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace SYROBEX.MathTree.MetaData
{
	/// <summary>
	/// Specifies the operations that can be performed on a list.
	/// </summary>
	[ListBindable(false)]
	[ToolboxItem(false)]
	public class FunctionDictionary : CollectionBase
	{
		/// <summary>
		/// Возвращает "Функцию по имени"
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public BaseFunction GetFunctionByName(string name)
		{
			// Stand-alone functions match even when hidden; inside collections, hidden functions
			// are skipped. The first match wins.
			foreach (object item in List)
			{
				if(item is BaseFunction)
				{
					BaseFunction bItem = item as BaseFunction;
					if(bItem.Name == name)
						return bItem;
				}
				else if(item is BaseFunctionCollection)
				{
					BaseFunctionCollection collect = item as BaseFunctionCollection;
					foreach (BaseFunction _item in collect.GetList())
						if(_item.IsUsed != BaseFunction.UsedStatus.Hide)
							if(_item.Name == name)
								return _item;
				}
			}
			return null;
		}

		/// <summary>
		/// Добавляет новый элемент в коллекцию функций кнопок
		/// </summary>
		/// <param name="func"></param>
		public void Add(IFunctionCollection func)
		{
			this.List.Add(func);
		}

		/// <summary>
		/// Добавляет массив новых элементов в коллекцию функций кнопок
		/// </summary>
		/// <param name="funcs"></param>
		public void AddRange(IFunctionCollection[] funcs)
		{
			foreach (IFunctionCollection item in funcs)
				this.List.Add(item);
		}

		/// <summary>
		/// Содержит ли коллекция заданный объект.
		/// </summary>
		/// <param name="func"></param>
		/// <returns></returns>
		public bool Contains(IFunctionCollection func)
		{
			return this.List.Contains(func);
		}
		/// <summary>
		/// Контролирует, находится ли в списке объект с указанным типом данных 
		/// </summary>
		/// <param name="type">Тип данных искомого объекта</param>
		/// <returns></returns>
		public bool Contains(Type type)
		{
			foreach (IFunctionCollection item in List)
			{
				if(item.GetType().Equals(type))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Существует ли в списке функция с указанным именем
		/// </summary>
		/// <param name="name">Имя искомой функции</param>
		/// <returns></returns>
		public bool Contains(string name)
		{
			// Only collection names are checked here; stand-alone BaseFunction items are not.
			foreach (IFunctionCollection item in List)
				if(item is BaseFunctionCollection
					&& (item as BaseFunctionCollection).Name == name)
						return true;
			return false;
		}

		/// <summary>
		/// Создает уникальное имя BaseFunction(функции)
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns></returns>
		public string GenerateUnicalFunctionName(string typeName)
		{
			// Counting starts from the number of stand-alone functions, then advances until the
			// name is unused. Example: with two functions and "f3" taken, the result is "f4".
			int countBaseFunc = 0;
			foreach (IFunctionCollection item in this)
				if(item is BaseFunction)
					countBaseFunc ++;

			while(ConatainsFunctionName(string.Format("{0}{1}", typeName, countBaseFunc + 1)))
				countBaseFunc ++;

			return string.Format("{0}{1}", typeName, countBaseFunc + 1);
		}

		/// <summary>
		/// Существует в коллекции функций в качестве "горячей клавишы" передаваемое
		/// значение
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsKeyChar(string key)
		{
			foreach (IFunctionCollection item in this)
				if(item is BaseFunctionCollection)
					foreach (BaseFunction _item in (item as BaseFunctionCollection).GetList())
						if(_item.IsUsed != BaseFunction.UsedStatus.Hide)
							if(_item.HotChar == key)
								return true;
			return false;
		}

		/// <summary>
		/// Существует ли имя FunctionCollection в коллекции функций
		/// </summary>
		/// <param name="functionName"></param>
		/// <returns></returns>
		public bool ConatainsCollectionName(string functionName)
		{
			foreach (IFunctionCollection item in this)
			{
				if(item is BaseFunctionCollection)
					if(item.GetName() == functionName)
						return true;
			}
			return false;
		}

		/// <summary>
		/// Существует ли имя функции (Не важно в какой коллекции она находиться, 
		/// и без учета FunctionCollection - класса который тоже является функцией, но
		/// не располагается в каждой FunctionCollection)
		/// </summary>
		/// <param name="functionName"></param>
		/// <returns></returns>
		public bool ConatainsFunctionName(string functionName)
		{
			foreach (IFunctionCollection item in this)
			{
				if(item is BaseFunctionCollection)
				{
					foreach (BaseFunction func in (item as BaseFunctionCollection).GetList())
						if(func.GetName() == functionName)
							return true;
				}
				else if(item.GetName() == functionName)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Возвращает индекс заданого объекта
		/// </summary>
		/// <param name="func"></param>
		/// <returns></returns>
		public int IndexOf(IFunctionCollection func)
		{
			return this.List.IndexOf(func);
		}
		/// <summary>
		/// Вставляет в список новый элемент
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public IFunctionCollection Insert(int index)
		{
			// Always inserts a new empty BaseFunction; the caller fills it through the returned
			// reference.
			IFunctionCollection func = new BaseFunction();
			this.List.Insert(index, func);
			return func;
		}

		/// <summary>
		/// Доступ по индексу
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public IFunctionCollection this[int index]
		{
			get
			{
				return List[index] as IFunctionCollection;
			}
		}

		/// <summary>
		/// Удаление объекта из коллекции
		/// </summary>
		/// <param name="item"></param>
		public void Remove(IFunctionCollection item)
		{
			if (this.List.Contains(item))
				this.List.Remove(item);
		}

		/// <summary>
		/// Возвращает коллекцию брата
		/// </summary>
		/// <param name="bratherCollection">Коллекция брат</param>
		/// <returns>Возвращает объект из коллекии что является братом данного</returns>
		public BaseFunctionCollection GetFunctionCollection(BaseFunctionCollection bratherCollection)
		{
			foreach (IFunctionCollection item in this.List)
			{
				if(item is BaseFunctionCollection)
				{
					BaseFunctionCollection bfc = item as BaseFunctionCollection;
					// "Brother" means the same runtime type, compared by full type name; the first
					// match is returned.
					if(bfc.GetType().FullName == bratherCollection.GetType().FullName)
						return bfc;
				}
			}
			return null;
		}


	}
}
