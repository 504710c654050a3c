/*
 * Chooses the list template for each notification row from its Id.
 */
using BeldaZo.Entities;
using Xamarin.Forms;

namespace BeldaZo.Helpers
{
   public class NotificationDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EventoTemplate { get; set; }
        public DataTemplate NotificacionTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast throws if the list holds anything other than Notificaciones.
            var noti = (Notificaciones)item;

            // An Id above zero picks EventoTemplate; zero or negative, including an Id never set,
            // picks NotificacionTemplate.
            return noti.Id > 0 ? EventoTemplate : NotificacionTemplate;
        }
    }
}
