// Stand-in for the BepInEx mod loader, which can't be had here: only what the plug-in uses.
namespace BepInEx
{
    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
    }

    public class BepInPlugin : System.Attribute
    {
        /// <summary>
        /// The arguments are ignored here, while BepInEx keeps them as the plug-in's metadata.
        /// </summary>
        public BepInPlugin(string id, string name, string version)
        {
        }
    }
}
