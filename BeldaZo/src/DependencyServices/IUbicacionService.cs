using System;

namespace BeldaZo.DependencyServices
{
    /// <summary>
    /// Device location, implemented by each platform head. OnUbicacionChanged carries a
    /// UbicacionEventArgs with the new fix.
    /// </summary>
    public interface IUbicacionService
    {
        event EventHandler OnUbicacionChanged;

        void Iniciar();

        void Detener();
    }
}
