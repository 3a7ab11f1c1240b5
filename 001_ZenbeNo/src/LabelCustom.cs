/*
 * A Label subclass that adds only two string properties and no behaviour.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq.Expressions;

namespace ZenbeNo
{
	public class LabelCustom : Label
	{
		public LabelCustom () : base()
		{
		}

		public string BindingVariableDate
		{
			get;
			set;
		}

		public string BindingVariableTime
		{
			get;
			set;
		}

	}
}
