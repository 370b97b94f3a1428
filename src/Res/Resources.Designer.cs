using System.Resources;

namespace BriraFen.LU.Res
{
    /// <summary>Stark typisierte Ressourcenklasse für Res/Resources.resx.</summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("BriraFen.LU.Res.Resources", typeof(Resources).Assembly);

        /// <summary>Der Hilfetext im RTF-Format.</summary>
        internal static string HowTo
        {
            get { return resourceManager.GetString("HowTo"); }
        }
    }
}
