using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Resx;

namespace ZenbeNo.TranslateLanguage
{
    //{i18n:Translate key}: the text of a key of AppResources
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture) ?? Text;
        }
    }
}
