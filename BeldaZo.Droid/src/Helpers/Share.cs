namespace BeldaZo.Droid.Helpers
{
    /// <summary>
    /// Android sharing, registered with the DependencyService by MainActivity.
    /// </summary>
    public class Share
    {
    }
}
