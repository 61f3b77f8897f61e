// Stand-in for HarmonyX's members that Lib.Harmony lacks; Lib.Harmony does the patching.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        extension(Harmony)
        {
            public static Harmony CreateAndPatchAll(Type type)
            {
                var harmony = new Harmony(type.FullName);
                harmony.CreateClassProcessor(type).Patch();
                return harmony;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class HarmonyWrapSafeAttribute : Attribute
    {
    }
}
