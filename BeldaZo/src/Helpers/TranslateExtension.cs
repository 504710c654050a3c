/*
 * XAML markup extension that turns a resource key into text in the culture chosen through the
 * multilingual plugin, reading strings from the AppResources set in this assembly. Text is the key
 * and also the content property, so it can be written as element content.
 */
using System;
using System.Reflection;
using System.Resources;
using Plugin.Multilingual;
using BeldaZo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BeldaZo.Helpers
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public const string ResourceId = "BeldaZo.Resources.AppResources";

        /// <summary>
        /// Lazy builds one ResourceManager on the first lookup and shares it across all instances
        /// and threads.
        /// </summary>
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() =>
        {
          return new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);          
        });
        
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null key yields empty text without any lookup.
            if (Text == null) return "";

            var ci = CrossMultilingual.Current.CurrentCultureInfo;

            var translated = resmgr.Value.GetString(Text, ci);

            // GetString returns null for a key absent from the culture and its fallbacks. This
            // then throws, so an unknown key fails when the XAML loads instead of showing blank
            // text.
            if (translated == null)
            {
                throw new ArgumentException(
                    String.Format("Key '{0}' was not found in resources '{1}' for culture '{2}'.", Text, ResourceId, ci.Name),
                    "Text");
            }

            return translated;
        }
    }
}
