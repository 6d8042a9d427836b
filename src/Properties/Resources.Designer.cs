namespace Garlavel.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// Recursos do programa (Properties/Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager fResourceManager;

        /// <summary>
        /// Gerenciador dos recursos.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get { return fResourceManager ?? (fResourceManager = new ResourceManager("Garlavel.Properties.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// Logotipo do MDF-e.
        /// </summary>
        internal static Bitmap Logo_MDFe
        {
            get { return (Bitmap)ResourceManager.GetObject("Logo_MDFe"); }
        }
    }
}
