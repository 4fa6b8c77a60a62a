// Stand-in for the mod loader (BepInEx): the base class and attributes a plugin is declared with.
// The loader itself is played by the example program, which creates the plugin and calls Awake.
using System;
using UnityEngine;

namespace BepInEx
{
    public class BaseUnityPlugin : MonoBehaviour
    {
    }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    public class BepInDependency : Attribute
    {
        public BepInDependency(string guid)
        {
        }
    }
}
