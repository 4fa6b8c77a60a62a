// Plays the host: the mod loader loads the plugin, the game starts, then the game's state machine
// runs the Submachinegun state on ThePirate's body. It prints what the game now holds.
using System;
using Pirate;
using R2API;
using RoR2;
using RoR2.Skills;
using submachinegun;
using UnityEngine;

// The game's stock content is there before any plugin is loaded.
StockContent.Load();

// The mod loader: a new object, the plugin added to it as a component, then Awake.
ThePirate plugin = new GameObject("BepInEx_Manager").AddComponent<ThePirate>();
plugin.Awake();

// The game at start: the body catalog's init, through every hook added on it.
BodyCatalog.Init();

foreach (SurvivorDef survivor in SurvivorAPI.survivorDefinitions)
{
    Console.WriteLine($"Survivor {survivor.name}: body {survivor.bodyPrefab.name}, display {survivor.displayPrefab.name}");
}
int bodyIndex = BodyCatalog.FindBodyIndex("ThePirate");
CharacterBody body = BodyCatalog.GetBodyPrefab(bodyIndex).GetComponent<CharacterBody>();
Console.WriteLine($"Body catalog: ThePirate at index {bodyIndex}, name token {body.baseNameToken}");
Console.WriteLine($"Stats: damage {body.damage}, crit {body.crit}, health {body.baseMaxHealth}, armor {body.baseArmor}, regen {body.baseRegen}, move speed {body.baseMoveSpeed}, attack speed {body.attackSpeed}, crosshair {body.crosshairPrefab.name}");
SkillLocator skillLocator = plugin.PirateBody.GetComponent<SkillLocator>();
foreach (GenericSkill slot in new[] { skillLocator.primary, skillLocator.secondary, skillLocator.utility, skillLocator.special })
{
    SkillDef skill = slot.skillFamily.defaultSkillDef;
    Console.WriteLine($"Skill {skill.skillName}: state {skill.activationState.stateType.Name}, stock {skill.baseMaxStock}, cooldown {skill.baseRechargeInterval} s, icon {skill.icon.name}");
}
Console.WriteLine($"CaptainBody still holds {Resources.Load<GameObject>("Prefabs/CharacterBodies/CaptainBody").GetComponents<GenericSkill>().Length} skill components");

// The state machine runs Submachinegun with authority until it is back in the main state, then
// without authority for the same number of steps.
int steps = Shoot(true, 0);
Shoot(false, steps);

int Shoot(bool authority, int steps)
{
    EntityStateMachine machine = plugin.PirateBody.AddComponent<EntityStateMachine>();
    machine.hasAuthority = authority;
    Submachinegun state = new Submachinegun();
    BulletAttack.fired.Clear();
    machine.SetState(state);
    int step = 0;
    for (; authority ? machine.state == state : step < steps; step++)
    {
        machine.FixedUpdate();
    }
    Console.Write($"Submachinegun {(authority ? "with" : "without")} authority: {BulletAttack.fired.Count} bullet(s)");
    foreach (BulletAttack bullet in BulletAttack.fired)
    {
        Console.Write($", damage {bullet.damage}, proc {bullet.procCoefficient}, max distance {bullet.maxDistance}, crit {bullet.isCrit}");
    }
    Console.WriteLine($"; after {step} steps of {Time.fixedDeltaTime} s ({state.fixedAge:0.00} s) the state is {machine.state.GetType().Name}");
    return step;
}
