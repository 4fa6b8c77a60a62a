// Stand-in for the game (RoR2, RoR2.Skills): only the members the plugin and its skill state use.
// The bullet has no physics: firing records the shot so the host can see it.
using System;
using System.Collections.Generic;
using EntityStates;
using UnityEngine;

namespace RoR2
{
    public class GenericSkill : MonoBehaviour
    {
        // Set through reflection, by the plugin as by the game's content.
#pragma warning disable CS0649
        private Skills.SkillFamily _skillFamily;
#pragma warning restore CS0649

        public Skills.SkillFamily skillFamily => _skillFamily;
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
        public GenericSkill[] allSkills;
    }

    public class CharacterBody : MonoBehaviour
    {
        public GameObject crosshairPrefab;
        public string baseNameToken;
        public float baseDamage, levelDamage, baseCrit, levelCrit, baseMaxHealth, levelMaxHealth;
        public float baseArmor, baseRegen, levelRegen, baseMoveSpeed, baseAttackSpeed;
        public float spreadBloomAngle;

        // The stats of a level 1 body, where the per-level gains add nothing yet.
        public float damage => baseDamage;
        public float crit => baseCrit;
        public float attackSpeed => baseAttackSpeed;
    }

    public class SurvivorDef
    {
        public GameObject bodyPrefab, displayPrefab;
        public string descriptionToken, name, unlockableName;
        public Color primaryColor;
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            public string name;
            public bool isFolder;
            public Node parent;

            public Node(string name, bool isFolder, Node parent)
            {
                this.name = name;
                this.isFolder = isFolder;
                this.parent = parent;
            }
        }
    }

    public static class BodyCatalog
    {
        public static event Action<List<GameObject>> getAdditionalEntries;

        private static List<GameObject> bodyPrefabs = new List<GameObject>();

        // Called by the game at start. The catalog is built inside every hook added on it.
        public static void Init()
        {
            On.RoR2.BodyCatalog.Run(Build);
        }

        private static void Build()
        {
            bodyPrefabs = new List<GameObject>(StockContent.bodies);
            getAdditionalEntries?.Invoke(bodyPrefabs);
        }

        public static int FindBodyIndex(string bodyName)
        {
            return bodyPrefabs.FindIndex(body => body.name == bodyName);
        }

        public static GameObject GetBodyPrefab(int bodyIndex)
        {
            return bodyPrefabs[bodyIndex];
        }
    }

    public struct LayerIndex
    {
        public static LayerIndex world;

        public LayerMask mask;
    }

    public class BulletAttack
    {
        public enum FalloffModel { DefaultBullet }

        // Every shot fired, in order, for the host to look at.
        public static List<BulletAttack> fired = new List<BulletAttack>();

        public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
        public Vector3 origin, aimVector;
        public float minSpread, maxSpread, procCoefficient, damage, force, maxDistance;
        public uint bulletCount;
        public FalloffModel falloffModel;
        public bool isCrit, HitEffectNormal, smartCollision;
        public LayerMask stopperMask;

        public void Fire()
        {
            fired.Add(this);
        }
    }
}

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public SerializableEntityStateType activationState;
        public string activationStateMachineName, skillDescriptionToken, skillName, skillNameToken;
        public int baseMaxStock, rechargeStock, requiredStock, stockToConsume;
        public float baseRechargeInterval, shootDelay;
        public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, fullRestockOnAssign, isBullets;
        public bool isCombatSkill, mustKeyPress, noSprint;
        public InterruptPriority interruptPriority;
        public Sprite icon;
    }

    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
            public string unlockableName;
            public ViewablesCatalog.Node viewableNode;
        }

        public Variant[] variants;

        /// <summary>
        /// In this stub this is always the first variant, whereas the game's SkillFamily returns
        /// variants[defaultVariantIndex].skillDef.
        /// </summary>
        public SkillDef defaultSkillDef => variants[0].skillDef;
    }
}
