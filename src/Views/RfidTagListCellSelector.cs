using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Handlers;
using Belbeza.Utils;


namespace Belbeza.Views
{
   /// <summary>
   /// Class selects the corrent template slected base on the valid / invalid tag passed to it.
   /// </summary> 
    public class RfidTagListCellSelector: DataTemplateSelector
    {
        public DataTemplate ValidTag { get; set; }
        public DataTemplate InvalidTag { get; set; }

        /// <summary>
        /// Overridded OnSelect method of the DataTemplateSlector Class
        /// </summary>
        /// <param name="item">BaleData object</param>
        /// <param name="container">Target UI where data to be displayeed.</param>
        /// <returns>Data template correspoded to the Valid / Invalid tag </returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The "as" cast yields null for any item that is not BaleData, so such items fall
            // through to the invalid look instead of throwing.
            BaleData b = item as BaleData;

            if (b != null && b.isValid)
            {
                return ValidTag;
            }

            // Null items, non-BaleData items and tags with isValid false all share this template.
            return InvalidTag;
        }

    }
}
