// Small working replacement for the modding library R2API: only the calls the plugin makes.
using System;
using System.Collections.Generic;
using System.Reflection;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace R2API
{
    public static class PrefabAPI
    {
        // A new object under the given name holding a copy of each component, so that changing the
        // clone leaves the source prefab whole. There is no network here to register the clone with.
        public static GameObject InstantiateClone(GameObject prefab, string name, bool registerNetwork)
        {
            GameObject clone = new GameObject(name);
            foreach (Component component in prefab.components)
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }
    }

    public static class SurvivorAPI
    {
        // The survivors that the game's character select shows.
        public static List<SurvivorDef> survivorDefinitions = new List<SurvivorDef>();

        public static void AddSurvivor(SurvivorDef survivor)
        {
            survivorDefinitions.Add(survivor);
        }
    }

    // Keeps the skill defs and families that the game's skill catalog is built from.
    public static class LoadoutAPI
    {
        public static List<SkillDef> skillDefs = new List<SkillDef>();
        public static List<SkillFamily> skillFamilies = new List<SkillFamily>();

        public static void AddSkillDef(SkillDef skillDef)
        {
            skillDefs.Add(skillDef);
        }
    }

    // The older name of LoadoutAPI; it adds to the same store.
    public static class SkillAPI
    {
        public static void AddSkillFamily(SkillFamily skillFamily)
        {
            LoadoutAPI.skillFamilies.Add(skillFamily);
        }
    }

    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submodules)
        {
        }
    }
}

namespace R2API.Utils
{
    public static class Reflection
    {
        // Sets an instance field, public or private, that the caller cannot reach by name.
        public static void SetFieldValue<T>(object instance, string fieldName, T value)
        {
            instance.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(instance, value);
        }
    }
}
