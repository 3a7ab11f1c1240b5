/*
 * Extends Entry with three plain string properties and a static ancestor search; a separate class
 * only holds an expression that returns an object.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;

namespace ZenbeNo
{
	public class BindingVariableBase2
	{

		public Expression<Func<object>> Selector
		{
			get;
			set;
		}

	}
	public class EntryCustom : Entry
	{
		public EntryCustom () : base()
		{
			
		}
		/// <summary>
		/// Starts at the element's parent, not the element itself, and climbs until it finds a T;
		/// returns null when it reaches the root.
		/// </summary>
		public static T GetAncestor<T> (Element element) where T : class
		{
			Element parent = element.Parent;

			while (parent != null && !(parent is T))
			{
				parent = parent.Parent;
			}
			return parent as T;
		}

		public string BindingVariable
		{
			get;
			set;
		}

		public string BindingVariable2
		{
			get;
			set;
		}

		public string BindingVariable3
		{
			get;
			set;
		}

	}
}
