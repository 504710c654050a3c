using BeldaZo.Entities;
using Xamarin.Forms;

namespace BeldaZo.Helpers
{
    public class CitaDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AgenteCita { get; set; }
        public DataTemplate PropietarioCita { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // An agent sees the visitor's contact; any other user type gets the owner's template.
            return ((Citas)item).TipoUser == TiposUser.Agente ? AgenteCita : PropietarioCita;
        }
    }
}
