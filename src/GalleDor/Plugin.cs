/*
 * Registers the BepInEx plugin and applies every Harmony patch declared in Patches when the plugin
 * wakes.
 */
using BepInEx;
using System.Reflection;
using HarmonyLib;
using BepInEx.Logging;
using System;
using System.Reflection.Emit;
using UnityEngine;
using TMPro;

// This allows accessing private class members without A LOT of harmony pain.
using System.Security;
using System.Security.Permissions;
[module: UnverifiableCode]
#pragma warning disable
namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// AllowMultiple lets one attribute be applied per target assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	internal sealed class IgnoresAccessChecksToAttribute : Attribute
	{
		internal IgnoresAccessChecksToAttribute(string assemblyName)
		{
		}
	}
}

namespace GalleDor
{
    [BepInPlugin(MyPluginInfo.PLUGIN_GUID, MyPluginInfo.PLUGIN_NAME, MyPluginInfo.PLUGIN_VERSION)]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Static so that patch methods, which have no plugin instance, can log.
        /// </summary>
        public static ManualLogSource Logger;
        void Awake()
        {
            Logger = base.Logger;
            // Applies all attribute-marked patch methods found in Patches.
            Harmony.CreateAndPatchAll(typeof(Patches));
        }
    }
}
