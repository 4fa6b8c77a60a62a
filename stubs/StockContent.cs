// Stand-in for the game's stock content: the assets the plugin and its skill state load by path,
// built in code and served by Resources.Load. Bodies carry only what the plugin reads from them.
using System.Collections.Generic;
using R2API.Utils;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public static class StockContent
    {
        // The game's own bodies, which the body catalog starts from.
        public static List<GameObject> bodies = new List<GameObject>();

        public static void Load()
        {
            bodies.Add(Body("CaptainBody"));
            bodies.Add(Body("MageBody"));
            Asset("prefabs/characterdisplays/CaptainDisplay");
            Asset("prefabs/crosshair/BadCrosshair");
            Asset("prefabs/effects/impacteffects/Hitspark");
            Asset("prefabs/effects/impacteffects/critspark");
            Asset("prefabs/effects/tracers/tracerbanditshotgun");
        }

        private static GameObject Asset(string path)
        {
            GameObject asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            Resources.assets[path] = asset;
            return asset;
        }

        // A body with four skill slots, each a one-variant family with its own icon.
        private static GameObject Body(string name)
        {
            GameObject body = Asset("prefabs/characterbodies/" + name);
            body.AddComponent<CharacterBody>().baseNameToken = name.ToUpper() + "_NAME";
            SkillLocator skillLocator = body.AddComponent<SkillLocator>();
            skillLocator.allSkills = new GenericSkill[4];
            for (int i = 0; i < 4; i++)
            {
                SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
                skillDef.icon = new Sprite { name = name + " icon " + i };
                SkillFamily skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
                skillFamily.variants = new[] { new SkillFamily.Variant { skillDef = skillDef } };
                skillLocator.allSkills[i] = body.AddComponent<GenericSkill>();
                Reflection.SetFieldValue(skillLocator.allSkills[i], "_skillFamily", skillFamily);
            }
            skillLocator.primary = skillLocator.allSkills[0];
            skillLocator.secondary = skillLocator.allSkills[1];
            skillLocator.utility = skillLocator.allSkills[2];
            skillLocator.special = skillLocator.allSkills[3];
            return body;
        }
    }
}
