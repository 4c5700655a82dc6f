/*
 * Tree node in an editor that stands for either one function or a whole function collection, and
 * keeps its colour and icon in step with whether that item is present and shown in a
 * FunctionDictionary. Add and Remove change the dictionary and the IsUsed flags of its functions,
 * then call Show or Hide, which set isHide and refresh the image index. Update only reads the
 * dictionary through IsContainsAndVisibleInMetadata and then shows or hides the node. Tree items
 * and dictionary entries are matched by Name, because the dictionary may hold other instances than
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using SYROBEX.MathTree;
using SYROBEX.MathTree.MetaData;

namespace SYROBEX.DevelopmentEditors
{
	/// <summary>
	/// A node with a null function stands for its collection; otherwise it stands for the function,
	/// and collection is the group that function belongs to, or null for a standalone function.
	/// </summary>
	public class MyTreeNode : TreeNode
	{
		private BaseFunctionCollection collection;
		private BaseFunction function;

		/// <summary>
		/// Nodes start hidden, so a new node shows image 0 until Update or Add calls Show.
		/// </summary>
		private bool isHide = true;

		public MyTreeNode( BaseFunctionCollection collec, BaseFunction func )
		{
			this.collection = collec;
			this.function = func;

			if(IsFunction())
				this.Text = func.Name;
			else
				this.Text = collec.Name;

			this.RefreshImageIndex();
		}

		/// <summary>
		/// Image 0 marks any hidden node, 1 a shown function and 2 a shown collection; the selected
		/// index is kept equal so selecting a node does not change its icon.
		/// </summary>
		private void RefreshImageIndex()
		{
			if(this.isHide)
			{
				this.ImageIndex = 0;
				this.SelectedImageIndex = 0;
			}
			else if(IsFunction())
			{
				this.ImageIndex = 1;
				this.SelectedImageIndex = 1;
			}
			else
			{
				this.ImageIndex = 2;
				this.SelectedImageIndex = 2;
			}
		}

		public bool IsFunction()
		{
			return (this.function != null);
		}

		/// <summary>
		/// Re-syncs the look from the dictionary without changing the dictionary.
		/// </summary>
		public void Update( FunctionDictionary dic )
		{
			if(IsContainsAndVisibleInMetadata( dic))
			{
				Show();
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// Needs an exact runtime type match, so a subclass of type gives false.
		/// </summary>
		public bool IsFunctionType( Type type )
		{
			if(this.function != null && this.function.GetType() == type)
				return true;

			return false;
		}

		public bool IsCollectionType( Type type )
		{
			if(this.collection != null && this.collection.GetType() == type)
				return true;

			return false;
		}


		private void Hide()
		{
			this.ForeColor = Color.LightGray;
			this.isHide = true;

			this.RefreshImageIndex();
		}

		private void Show()
		{
			this.ForeColor = Color.Black;
			this.isHide = false;

			this.RefreshImageIndex();
		}

		/// <summary>
		/// Does nothing unless the dictionary already holds this item by name. A standalone
		/// function is removed from the dictionary and its node from the tree. A function inside a
		/// collection stays but is marked To_Hide, and the parent node greys out once every sibling
		/// is hidden. A collection node removes the dictionary's collection and hides all its
		/// children.
		/// </summary>
		public void Remove( FunctionDictionary dic )
		{
			if(IsContainsMetadata( dic ))
			{
				if(IsFunction())
				{
					// The dictionary's own instance gets the flag, because
					// IsContainsAndVisibleInMetadata reads the flags from the dictionary, not from
					// this.function.
					BaseFunction find = FindFunction( dic );
					find.IsUsed = BaseFunction.UsedStatus.To_Hide;

					// Hiding first makes this node count as hidden in the sibling loop below,
					// which walks over all of the parent's children including this one.
					Hide();

					if(this.collection == null && dic.Contains( this.function ))
					{
						dic.Remove( this.function );
						this.Remove();
					}
					else
					{
						// если все соседние ноды удалены, скрываем и этот
						bool isAllHide =  true;
						if(this.Parent != null)
						{
							foreach(Object node in this.Parent.Nodes)
							{
								// The cast expects every child of the parent to be a MyTreeNode.
								MyTreeNode sibling = node as MyTreeNode;
								if(!sibling.IsHide)
									isAllHide = false;
							}
						}

						if(isAllHide && this.Parent != null && this.Parent is MyTreeNode)
							(this.Parent as MyTreeNode).Hide();
					}
				}
				else
				{
					BaseFunctionCollection lc = dic.GetFunctionCollection( this.collection );
					if(dic.Contains( lc ))
						dic.Remove( lc );

					foreach(MyTreeNode node in this.Nodes)
					{
						node.Hide();
					}
					
				}
				// Hides the node in the collection branch; in the function branch it repeats the
				// earlier Hide.
				Hide();
			}
		}

		/// <summary>
		/// Branches on whether the dictionary already has the item by name. If it does, hidden
		/// entries are shown again: a function gets To_Show on both its tree and dictionary
		/// instances, and a collection on every function of the dictionary's copy. If it does not,
		/// a standalone function is added alone, a function from a collection adds the whole
		/// collection with only that function shown, and a collection is added with all functions
		/// shown.
		/// </summary>
		public void Add( FunctionDictionary dic )
		{
			if(IsContainsMetadata( dic ))//если есть добавл€ем
			{
				if(IsFunction())
				{
					this.function.IsUsed = BaseFunction.UsedStatus.To_Show;

					BaseFunction find = FindFunction( dic );
					if(find != null)
						find.IsUsed = BaseFunction.UsedStatus.To_Show;
				}
				else
				{
					// A collection already in the dictionary has its hidden functions shown again.
					foreach(BaseFunction func in dic.GetFunctionCollection( this.collection ).GetList())
					{
						func.IsUsed = BaseFunction.UsedStatus.To_Show;
					}

					foreach(MyTreeNode node in Nodes)
					{
						node.Show();
					}
				}
			}
			else
			{
				if(IsFunction())
				{
					if(this.collection == null)
					{
						dic.Add( this.function );
					}
					else
					{
						// Example: adding sin from a collection of sin, cos and tan puts the
						// collection in the dictionary with cos and tan To_Hide and sin To_Show,
						// on the tree's instances and on any dictionary functions with the same
						// names.
						foreach(BaseFunction func in this.collection.GetList())
						{
							func.IsUsed = BaseFunction.UsedStatus.To_Hide;
							BaseFunction find = dic.GetFunctionByName( func.Name );
							if(find != null)
								find.IsUsed = BaseFunction.UsedStatus.To_Hide;
						}

						this.function.IsUsed = BaseFunction.UsedStatus.To_Show;
						BaseFunction findFunc = dic.GetFunctionByName( this.function.Name );
						if(findFunc != null)
							findFunc.IsUsed = BaseFunction.UsedStatus.To_Show;


						dic.Add( this.collection );
					}

					// The parent collection node turns black once one of its functions is in use.
					if(this.Parent != null && this.Parent is MyTreeNode)
						(this.Parent as MyTreeNode).Show();
				}
				else
				{
					foreach(BaseFunction func in this.collection.GetList())
					{
						func.IsUsed = BaseFunction.UsedStatus.To_Show;
					}

					dic.Add( this.collection );

					foreach(MyTreeNode node in Nodes)
					{
						node.Show();
					}
				}
			}

			// Runs in every branch, so after Add the node itself always ends up shown.
			Show();
		}

		/// <summary>
		/// Walks the dictionary in order and returns at the first name match. A function node
		/// matches a function inside any BaseFunctionCollection or a top-level BaseFunction and
		/// reports that entry's IsUsed. A collection node matches a collection by name and counts
		/// as visible when at least one of its functions is To_Show. No match gives false.
		/// </summary>
		public bool IsContainsAndVisibleInMetadata( FunctionDictionary dic )
		{
			foreach(IFunctionCollection func_a in dic)
			{
				if(func_a is BaseFunctionCollection)
				{
					BaseFunctionCollection col = func_a as BaseFunctionCollection;

					if(IsFunction())
					{
						foreach(BaseFunction func_b in col.GetList())
						{
							if(func_b.Name == this.function.Name)
							{
								return func_b.IsUsed == BaseFunction.UsedStatus.To_Show;
							}
						}

					}
					else if(col.Name == this.collection.Name)
					{
						foreach(BaseFunction func_b in col.GetList())
						{
							if(func_b.IsUsed == BaseFunction.UsedStatus.To_Show)
							{
								return  true;
							}
						}

						return false;
					}

				}
				else if(func_a is BaseFunction && this.IsFunction())
				{
					BaseFunction func = func_a as BaseFunction;
					if(func.Name == this.function.Name)
					{
						return  func.IsUsed == BaseFunction.UsedStatus.To_Show;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The dictionary's own entry for this node's function, shown or hidden: the dictionary
		/// may hold other instances than the tree.
		/// </summary>
		private BaseFunction FindFunction( FunctionDictionary dic )
		{
			// A standalone function, or a collection the dictionary lacks, falls back to a name
			// lookup over the whole dictionary.
			BaseFunctionCollection col = this.collection == null ? null : dic.GetFunctionCollection( this.collection );
			if(col == null)
				return dic.GetFunctionByName( this.function.Name );
			// Returns null when the collection has no function with this name.
			return Array.Find( col.GetList(), delegate( BaseFunction func ) { return func.Name == this.function.Name; } );
		}

		/// <summary>
		/// Runs the same search as IsContainsAndVisibleInMetadata but ignores IsUsed, so hidden
		/// entries still count as present.
		/// </summary>
		public bool IsContainsMetadata( FunctionDictionary dic )
		{
			foreach(IFunctionCollection func_a in dic)
			{
				if(func_a is BaseFunctionCollection)
				{
					BaseFunctionCollection col = func_a as BaseFunctionCollection;

					if(IsFunction())
					{
						foreach(BaseFunction func_b in col.GetList())
						{
							if(func_b.Name == this.function.Name)
							{
								return true;
							}
						}
					}
					else if(col.Name == this.collection.Name)
					{
						return true;
					}

				}
				else if(func_a is BaseFunction && this.IsFunction())
				{
					BaseFunction func = func_a as BaseFunction;
					if(func.Name == this.function.Name)
					{
						return  true;
					}
				}
			}

			return false;
		}

		public bool IsHide
		{
			get { return this.isHide;}
		}

		public BaseFunctionCollection Collection
		{
			get { return this.collection; }
			set { this.collection = value;}
		}

		public BaseFunction Function
		{
			get { return this.function; }
			set { this.function = value;}
		}
	}
}
