/*
 * Loads the plugin once for the whole class and then checks the game's state afterwards: the
 * survivor list, the body catalog, the cloned body's stats and skill slots, the name-token hook,
 * and the Submachinegun state run on a fresh state machine. All tests share static state: the
 * single plugin and its PirateBody, the R2API lists, the rebuilt BodyCatalog and
 * BulletAttack.fired. So a test that changes any of these must either put it back or set it up
 * again itself, as Enter does with the fired list.
 */
using System;
using EntityStates;
using EntityStates.Captain.Weapon;
using Pirate;
using R2API;
using RoR2;
using RoR2.Skills;
using submachinegun;
using UnityEngine;
using Xunit;

public class PirateTests
{
    // Loaded once, as the mod loader does in one game: the stock content, the plugin as a component, Awake.
    static readonly ThePirate plugin = Load();

    static ThePirate Load()
    {
        StockContent.Load();
        ThePirate pirate = new GameObject("BepInEx_Manager").AddComponent<ThePirate>();
        pirate.Awake();
        return pirate;
    }

    /// <summary>
    /// A mixed-case path still finds the lowercase keys that StockContent registers, because
    /// Resources matches paths without regard to case.
    /// </summary>
    static GameObject Stock(string body) => Resources.Load<GameObject>("Prefabs/CharacterBodies/" + body);

    [Fact]
    public void AwakeAddsThePirateSurvivor()
    {
        // Single with a predicate requires exactly one survivor named ThePirate, so a second Awake
        // on the shared plugin would fail this test.
        SurvivorDef survivor = Assert.Single(SurvivorAPI.survivorDefinitions, s => s.name == "ThePirate");
        Assert.Same(plugin.PirateBody, survivor.bodyPrefab);
        Assert.Same(Resources.Load<GameObject>("prefabs/characterdisplays/CaptainDisplay"), survivor.displayPrefab);
        Assert.Equal(0.8039216f, survivor.primaryColor.r);
        Assert.Equal("ThePirate", survivor.unlockableName);
    }

    [Fact]
    public void BodyIsACatalogedCloneWithItsOwnStats()
    {
        // The catalog is rebuilt here from the stock bodies plus the additional entries, because
        // the test cannot count on another test having run Init first.
        BodyCatalog.Init();
        int index = BodyCatalog.FindBodyIndex("ThePirate");
        // FindBodyIndex gives -1 when no entry has the name.
        Assert.True(index >= 0);
        Assert.Same(plugin.PirateBody, BodyCatalog.GetBodyPrefab(index));
        Assert.Equal("ThePirate", plugin.PirateBody.name);
        // The body must be a distinct clone, and the stock CaptainBody must still hold its four
        // skill components, so that the plugin's changes to the clone's slots never reached the
        // source prefab.
        Assert.NotSame(Stock("CaptainBody"), plugin.PirateBody);
        Assert.Equal(4, Stock("CaptainBody").GetComponents<GenericSkill>().Length);

        CharacterBody body = plugin.PirateBody.GetComponent<CharacterBody>();
        // The stub's damage, crit and attackSpeed return the base fields, so these are the level 1
        // values the plugin sets.
        Assert.Equal(new[] { 10f, 5f, 450f, 15f, 3f, 15f, 5f }, new[] { body.damage, body.crit, body.baseMaxHealth, body.baseArmor, body.baseRegen, body.baseMoveSpeed, body.attackSpeed });
        Assert.Same(Resources.Load<GameObject>("prefabs/crosshair/BadCrosshair"), body.crosshairPrefab);
    }

    [Fact]
    public void LoadoutHoldsTheFourNewSkills()
    {
        SkillLocator locator = plugin.PirateBody.GetComponent<SkillLocator>();
        // The clone holds exactly the four slot components and in slot order, so any leftover
        // copied GenericSkill would make this fail.
        Assert.Equal(new[] { locator.primary, locator.secondary, locator.utility, locator.special }, plugin.PirateBody.GetComponents<GenericSkill>());
        // allSkills must be an empty array; Assert.Empty would throw on null.
        Assert.Empty(locator.allSkills);
        Slot(locator.primary, "AutoShotgun", typeof(FireCaptainShotgun), 1, 0.2f, false, "CaptainBody", 0);
        Slot(locator.secondary, "Shock Bomb", typeof(EntityStates.Mage.Weapon.ThrowNovabomb), 1, 1.5f, true, "MageBody", 1);
        Slot(locator.utility, "Dashlane", typeof(EntityStates.BrotherMonster.SlideForwardState), 1, 1f, false, "CaptainBody", 3);
        Slot(locator.special, "WHATS IN THE SKY?!", typeof(CallAirstrikeEnter), 5, 15f, false, "CaptainBody", 2);
    }

    /// <summary>
    /// The icon is compared by reference: each new skill reuses a stock Sprite. Stock skills sit in
    /// allSkills in the order primary, secondary, utility, special, so for example iconIndex 3 on
    /// CaptainBody is Captain's special icon, which Dashlane takes for the utility slot.
    /// </summary>
    static void Slot(GenericSkill slot, string name, Type state, int stock, float cooldown, bool mustKeyPress, string iconBody, int iconIndex)
    {
        SkillDef skill = Assert.Single(slot.skillFamily.variants).skillDef;
        // SkillAPI.AddSkillFamily writes to LoadoutAPI.skillFamilies, so this holds whichever of
        // the two the plugin called.
        Assert.Contains(slot.skillFamily, LoadoutAPI.skillFamilies);
        Assert.Contains(skill, LoadoutAPI.skillDefs);
        Assert.Equal(name, skill.skillName);
        Assert.Equal(state, skill.activationState.stateType);
        Assert.Equal("Weapon", skill.activationStateMachineName);
        Assert.Equal(stock, skill.baseMaxStock);
        Assert.Equal(cooldown, skill.baseRechargeInterval);
        Assert.Equal(mustKeyPress, skill.mustKeyPress);
        Assert.Same(Stock(iconBody).GetComponents<GenericSkill>()[iconIndex].skillFamily.defaultSkillDef.icon, skill.icon);
    }

    [Fact]
    public void HookWritesTheNameTokenAgainAfterCatalogInit()
    {
        // The token is spoiled on the shared body first, so only a hook running with the catalog's
        // Init can bring "ThePirate" back; the check also leaves the shared body as it found it.
        plugin.PirateBody.GetComponent<CharacterBody>().baseNameToken = "CHANGED";
        BodyCatalog.Init();
        Assert.Equal("ThePirate", BodyCatalog.GetBodyPrefab(BodyCatalog.FindBodyIndex("ThePirate")).GetComponent<CharacterBody>().baseNameToken);
    }

    /// <summary>
    /// Each call adds another state machine to the shared body, so machines accumulate over tests.
    /// The fired list is cleared before SetState because the shot happens in OnEnter, which
    /// SetState calls.
    /// </summary>
    static (EntityStateMachine, Submachinegun) Enter(bool authority)
    {
        EntityStateMachine machine = plugin.PirateBody.AddComponent<EntityStateMachine>();
        machine.hasAuthority = authority;
        Submachinegun state = new Submachinegun();
        BulletAttack.fired.Clear();
        machine.SetState(state);
        return (machine, state);
    }

    static void Step(EntityStateMachine machine, int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            machine.FixedUpdate();
        }
    }

    [Fact]
    public void SubmachinegunFiresOnceThenReturnsToMain()
    {
        (EntityStateMachine machine, Submachinegun state) = Enter(true);
        // The shot is already recorded right after Enter, before any step, so it is fired on
        // entry.
        BulletAttack bullet = Assert.Single(BulletAttack.fired);
        Assert.Equal(20f, bullet.damage);
        Assert.Equal(2f, bullet.procCoefficient);
        Assert.Equal(300f, bullet.maxDistance);
        Assert.Equal(InterruptPriority.Skill, state.GetMinimumInterruptPriority());

        // 0.5 / attack speed 5 = 0.1 s: still firing at 0.08 s, back to main by 0.12 s.
        Step(machine, 4);
        Assert.Same(state, machine.state);
        // Two more steps, to 0.12 s, keep the check clear of the 0.1 s boundary, where the summed
        // 0.02 s steps decide by rounding.
        Step(machine, 2);
        Assert.IsType<Idle>(machine.state);
        // No second shot is fired on later steps or on leaving the state.
        Assert.Single(BulletAttack.fired);
    }

    [Fact]
    public void SubmachinegunWithoutAuthorityNeitherFiresNorLeaves()
    {
        (EntityStateMachine machine, Submachinegun state) = Enter(false);
        // 10 steps are 0.2 s, twice the 0.1 s duration: without authority the state neither fires
        // nor hands the machine back to the main state.
        Step(machine, 10);
        Assert.Empty(BulletAttack.fired);
        Assert.Same(state, machine.state);
    }
}
