/*
 * Builds a playable survivor at plugin load by cloning the Captain body, replacing its skills with
 * four newly made skill families, and setting its stats. Awake strips the clone's GenericSkill
 * components, attaches four new ones each bound through reflection to its own one-slot family,
 * then calls Skills, which fills slot 0 of each family with a SkillDef that reuses an existing
 * entity state and icon from the game. Awake then registers the body with the body catalog and the
 * survivor list, and hooks catalog init to set the name token on the catalogued prefab. PirateBody
 * is the state both methods share, so Skills can only run once Awake has attached the families.
 */
using System;
using System.Collections.Generic;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using EntityStates;
using R2API;
using BepInEx;
using R2API.Utils;
using Skills = RoR2.Skills;

namespace Pirate
{
    /// <summary>
    /// Loads after the r2api plugin; the four submodules listed below are the ones whose APIs this
    /// class calls.
    /// </summary>
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.JalnoLia.Lanvozo", "IxneTo", "1.0")]
    [R2APISubmoduleDependency(new string[]
{
        "SurvivorAPI",
        "LoadoutAPI",
        "PrefabAPI",
        "SkillAPI"
})]

    public class ThePirate : BaseUnityPlugin
    {

        // The cloned body prefab, assigned in Awake and read by Skills, the catalog delegate and
        // the init hook, so it has to be set before any of them runs.
        public GameObject PirateBody;

        private GameObject PirateDisplay;

        public void Awake()
        {
            // Loaded here, not in the field initializer: the engine refuses loads while it constructs the plugin.
            PirateDisplay = Resources.Load<GameObject>("prefabs/characterdisplays/CaptainDisplay");

            // The clone is named "ThePirate", the same string the BodyCatalog.Init hook passes to
            // FindBodyIndex, so renaming one means renaming the other.
            PirateBody = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody"), "ThePirate", true);

            // Removes the GenericSkill components the clone inherited, including those on child
            // objects, so only the four added below remain. DestroyImmediate is used instead of
            // Destroy so they are gone within this call rather than at the end of the frame.
            foreach(GenericSkill genericSkill in PirateBody.GetComponentsInChildren<GenericSkill>())
            {
                UnityEngine.Object.DestroyImmediate(genericSkill);
            }

            SkillLocator skillLocator = PirateBody.GetComponent<SkillLocator>();

            // allSkills is emptied through reflection so the locator keeps no references to the
            // components just destroyed.
            Reflection.SetFieldValue<GenericSkill[]>(skillLocator, "allSkills", new GenericSkill[0]);

            // Each of the four slots follows the same steps: add a GenericSkill, create a family
            // with one empty variant slot, register the family, and write it into the private
            // _skillFamily field. The slot stays empty until Skills puts a SkillDef into index 0.
            skillLocator.primary = PirateBody.AddComponent<GenericSkill>();
            Skills.SkillFamily primaryFamily = ScriptableObject.CreateInstance<Skills.SkillFamily>();
            primaryFamily.variants = new Skills.SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(primaryFamily);
            Reflection.SetFieldValue<Skills.SkillFamily>(skillLocator.primary, "_skillFamily", primaryFamily);

            skillLocator.secondary = PirateBody.AddComponent<GenericSkill>();
            Skills.SkillFamily secondaryFamily = ScriptableObject.CreateInstance<Skills.SkillFamily>();
            secondaryFamily.variants = new Skills.SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(secondaryFamily);
            Reflection.SetFieldValue<Skills.SkillFamily>(skillLocator.secondary, "_skillFamily", secondaryFamily);

            skillLocator.utility = PirateBody.AddComponent<GenericSkill>();
            Skills.SkillFamily utilityFamily = ScriptableObject.CreateInstance<Skills.SkillFamily>();
            utilityFamily.variants = new Skills.SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(utilityFamily);
            Reflection.SetFieldValue<Skills.SkillFamily>(skillLocator.utility, "_skillFamily", utilityFamily);

            skillLocator.special = PirateBody.AddComponent<GenericSkill>();
            Skills.SkillFamily specialFamily = ScriptableObject.CreateInstance<Skills.SkillFamily>();
            specialFamily.variants = new Skills.SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(specialFamily);
            Reflection.SetFieldValue<Skills.SkillFamily>(skillLocator.special, "_skillFamily", specialFamily);

            // Has to come after the four families are attached, because Skills reads them back
            // through skillLocator and writes into variants[0]; called earlier,
            // skillLocator.primary would still be unset.
            Skills();

            CharacterBody characterBody = PirateBody.GetComponentInChildren<CharacterBody>();

            characterBody.crosshairPrefab = Resources.Load<GameObject>("prefabs/crosshair/BadCrosshair");

            // Level values add to the base for each level gained: at level 3, damage is 10 + 5 × 2
            // = 20 and max health 450 + 25 × 2 = 500.
            characterBody.baseDamage = 10f;
            characterBody.levelDamage = 5f;

            characterBody.baseCrit = 5f;
            characterBody.levelCrit = 5f;

            characterBody.baseMaxHealth = 450f;
            characterBody.levelMaxHealth = 25f;

            characterBody.baseArmor = 15f;

            characterBody.baseRegen = 3f;
            characterBody.levelRegen = 2.5f;

            characterBody.baseMoveSpeed = 15f;

            characterBody.baseAttackSpeed = 5f;

            characterBody.baseNameToken = "ThePirate";

            // The body catalog calls this delegate when it collects its entries, which is how the
            // clone is added to the catalog.
            BodyCatalog.getAdditionalEntries += delegate (List<GameObject> list)
            {
                list.Add(PirateBody);
            };

           

            // The description token is only two line breaks; name and unlockableName reuse the
            // body's name string.
            SurvivorDef survivorDef = new SurvivorDef
            {
                bodyPrefab = PirateBody,
                descriptionToken = Environment.NewLine + Environment.NewLine,
                displayPrefab = PirateDisplay,
                primaryColor = new Color(0.8039216f, 0.48235294f, 0.84313726f),
                name = "ThePirate",
                unlockableName = "ThePirate"
            };

            SurvivorAPI.AddSurvivor(survivorDef);

            // Calls the original init first so the catalog is built, then looks the body up by the
            // clone's name and sets the name token on the prefab the catalog holds.
            On.RoR2.BodyCatalog.Init += (orig) =>
            {

                orig();
                int bodyIndex = BodyCatalog.FindBodyIndex("ThePirate");
                BodyCatalog.GetBodyPrefab(bodyIndex).GetComponent<CharacterBody>().baseNameToken = "ThePirate";

            };
        }

        // Fills slot 0 of each family Awake attached, in the order primary, secondary, utility,
        // special. Every SkillDef runs on the "Weapon" state machine, so these skills occupy that
        // one machine one at a time. Each def is registered through LoadoutAPI before its variant
        // is built.
        public void Skills()
        {
            SkillDef autoShotgunSkillDef = ScriptableObject.CreateInstance<SkillDef>();
            autoShotgunSkillDef.activationState = new SerializableEntityStateType(typeof(EntityStates.Captain.Weapon.FireCaptainShotgun));
            autoShotgunSkillDef.activationStateMachineName = "Weapon";
            autoShotgunSkillDef.baseMaxStock = 1;
            // With beginSkillCooldownOnSkillEnd set, the 0.2 s recharge starts when the shotgun
            // state ends rather than when it begins.
            autoShotgunSkillDef.baseRechargeInterval = 0.2f;
            autoShotgunSkillDef.beginSkillCooldownOnSkillEnd = true;
            autoShotgunSkillDef.canceledFromSprinting = false;
            autoShotgunSkillDef.fullRestockOnAssign = true;
            autoShotgunSkillDef.interruptPriority = InterruptPriority.Any;
            autoShotgunSkillDef.isBullets = true;
            autoShotgunSkillDef.isCombatSkill = false;
            autoShotgunSkillDef.mustKeyPress = false;
            autoShotgunSkillDef.noSprint = false;
            autoShotgunSkillDef.rechargeStock = 1;
            autoShotgunSkillDef.requiredStock = 1;
            autoShotgunSkillDef.shootDelay = 0.2f;
            autoShotgunSkillDef.stockToConsume = 1;
            // Icons are borrowed by index from the GenericSkill components of a freshly loaded
            // game body, so the index selects a slot by component order, and an index past the
            // count throws.
            autoShotgunSkillDef.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody").GetComponents<GenericSkill>()[0].skillFamily.defaultSkillDef.icon;
            autoShotgunSkillDef.skillDescriptionToken = "an auto shotgun";
            autoShotgunSkillDef.skillName = "AutoShotgun";
            autoShotgunSkillDef.skillNameToken = "AutoShotgun";
            LoadoutAPI.AddSkillDef(autoShotgunSkillDef);

            SkillLocator skillLocator = PirateBody.GetComponent<SkillLocator>();
            Skills.SkillFamily primaryFamily = skillLocator.primary.skillFamily;
            // Replaces the empty variant slot created in Awake; the empty unlockableName matches
            // the other three variants.
            primaryFamily.variants[0] = new Skills.SkillFamily.Variant
            {
                skillDef = autoShotgunSkillDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(autoShotgunSkillDef.skillNameToken, false, null)
            };

            SkillDef shockBombSkillDef = ScriptableObject.CreateInstance<SkillDef>();
            shockBombSkillDef.activationState = new SerializableEntityStateType(typeof(EntityStates.Mage.Weapon.ThrowNovabomb));
            shockBombSkillDef.activationStateMachineName = "Weapon";
            shockBombSkillDef.baseMaxStock = 1;
            shockBombSkillDef.baseRechargeInterval = 1.5f;
            shockBombSkillDef.beginSkillCooldownOnSkillEnd = true;
            shockBombSkillDef.canceledFromSprinting = false;
            shockBombSkillDef.fullRestockOnAssign = true;
            shockBombSkillDef.interruptPriority = InterruptPriority.Any;
            shockBombSkillDef.isBullets = false;
            shockBombSkillDef.isCombatSkill = false;
            // Unlike the primary, mustKeyPress is set, so holding the key does not refire the
            // bomb.
            shockBombSkillDef.mustKeyPress = true;
            shockBombSkillDef.noSprint = false;
            shockBombSkillDef.rechargeStock = 1;
            shockBombSkillDef.requiredStock = 1;
            shockBombSkillDef.shootDelay = 0.1f;
            shockBombSkillDef.stockToConsume = 1;
            shockBombSkillDef.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/MageBody").GetComponents<GenericSkill>()[1].skillFamily.defaultSkillDef.icon;
            shockBombSkillDef.skillDescriptionToken = "Yeets a orb of lightning";
            shockBombSkillDef.skillName = "Shock Bomb";
            shockBombSkillDef.skillNameToken = "Shock Bomb";
            LoadoutAPI.AddSkillDef(shockBombSkillDef);

            Skills.SkillFamily secondaryFamily = skillLocator.secondary.skillFamily;
            secondaryFamily.variants[0] = new Skills.SkillFamily.Variant
            {
                skillDef = shockBombSkillDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(shockBombSkillDef.skillNameToken, false, null)
            };


            SkillDef dashlaneSkillDef = ScriptableObject.CreateInstance<SkillDef>();
            // The utility reuses a sliding state taken from another body and, with noSprint set,
            // is not usable while sprinting.
            dashlaneSkillDef.activationState = new SerializableEntityStateType(typeof(EntityStates.BrotherMonster.SlideForwardState));
            dashlaneSkillDef.activationStateMachineName = "Weapon";
            dashlaneSkillDef.baseMaxStock = 1;
            dashlaneSkillDef.baseRechargeInterval = 1f;
            dashlaneSkillDef.beginSkillCooldownOnSkillEnd = true;
            dashlaneSkillDef.canceledFromSprinting = false;
            dashlaneSkillDef.fullRestockOnAssign = true;
            dashlaneSkillDef.interruptPriority = InterruptPriority.Any;
            dashlaneSkillDef.isBullets = true;
            dashlaneSkillDef.isCombatSkill = false;
            dashlaneSkillDef.mustKeyPress = false;
            dashlaneSkillDef.noSprint = true;
            dashlaneSkillDef.rechargeStock = 1;
            dashlaneSkillDef.requiredStock = 1;
            dashlaneSkillDef.shootDelay = 0.5f;
            dashlaneSkillDef.stockToConsume = 1;
            dashlaneSkillDef.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody").GetComponents<GenericSkill>()[3].skillFamily.defaultSkillDef.icon;
            dashlaneSkillDef.skillDescriptionToken = "Daselane a crossplatform teleportation";
            dashlaneSkillDef.skillName = "Dashlane";
            dashlaneSkillDef.skillNameToken = "Dashline";
            LoadoutAPI.AddSkillDef(dashlaneSkillDef);

            Skills.SkillFamily utilityFamily = skillLocator.utility.skillFamily;
            utilityFamily.variants[0] = new Skills.SkillFamily.Variant
            {
                skillDef = dashlaneSkillDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(dashlaneSkillDef.skillNameToken, false, null)
            };


            SkillDef airstrikeSkillDef = ScriptableObject.CreateInstance<SkillDef>();
            airstrikeSkillDef.activationState = new SerializableEntityStateType(typeof(EntityStates.Captain.Weapon.CallAirstrikeEnter));
            airstrikeSkillDef.activationStateMachineName = "Weapon";
            // Up to five charges, one charge returning per 15 s recharge; with fullRestockOnAssign
            // off, assigning the skill does not fill all five at once.
            airstrikeSkillDef.baseMaxStock = 5;
            airstrikeSkillDef.baseRechargeInterval = 15;
            airstrikeSkillDef.beginSkillCooldownOnSkillEnd = true;
            airstrikeSkillDef.canceledFromSprinting = false;
            airstrikeSkillDef.fullRestockOnAssign = false;
            airstrikeSkillDef.interruptPriority = InterruptPriority.Any;
            airstrikeSkillDef.isBullets = true;
            airstrikeSkillDef.isCombatSkill = false;
            airstrikeSkillDef.mustKeyPress = false;
            airstrikeSkillDef.noSprint = true;
            airstrikeSkillDef.rechargeStock = 1;
            airstrikeSkillDef.requiredStock = 1;
            airstrikeSkillDef.shootDelay = 0.7f;
            airstrikeSkillDef.stockToConsume = 1;
            airstrikeSkillDef.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody").GetComponents<GenericSkill>()[2].skillFamily.defaultSkillDef.icon;
            airstrikeSkillDef.skillDescriptionToken = "is it a bird? is it a plane? NOPE its a damn bomb dropping on the enemy head";
            airstrikeSkillDef.skillName = "WHATS IN THE SKY?!";
            airstrikeSkillDef.skillNameToken = "WHATS IN THE SKY?!";
            LoadoutAPI.AddSkillDef(airstrikeSkillDef);

            Skills.SkillFamily specialFamily = skillLocator.special.skillFamily;
            specialFamily.variants[0] = new Skills.SkillFamily.Variant
            {
                skillDef = airstrikeSkillDef,
                unlockableName = "",
                viewableNode = new ViewablesCatalog.Node(airstrikeSkillDef.skillNameToken, false, null)
            };
        }
    }
}
