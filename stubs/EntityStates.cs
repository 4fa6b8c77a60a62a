// Stand-in for the game's entity states and the state machine that runs them: only what
// Submachinegun calls, and the stock states the plugin names by type, left empty.
using System;
using EntityStates;
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public enum InterruptPriority { Any, Skill }

    public struct SerializableEntityStateType
    {
        public Type stateType;

        public SerializableEntityStateType(Type stateType)
        {
            this.stateType = stateType;
        }
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;

        public GameObject gameObject => outer.gameObject;
        public CharacterBody characterBody => gameObject.GetComponent<CharacterBody>();
        public bool isAuthority => outer.hasAuthority;

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void FixedUpdate()
        {
            fixedAge += Time.fixedDeltaTime;
        }

        public virtual InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Any;
        }
    }

    // The state a machine returns to when a state is done.
    public class Idle : EntityState
    {
    }

    public class BaseState : EntityState
    {
        private static System.Random random = new System.Random();

        public float attackSpeedStat => characterBody.attackSpeed;

        // Straight ahead from the body: there is no camera or aim here.
        protected Ray GetAimRay()
        {
            return new Ray(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f));
        }

        // Nothing turns or animates here.
        protected void StartAimMode(Ray aimRay, float duration, bool snap)
        {
        }

        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration)
        {
        }

        // The stand-in models have no child transforms to find.
        protected Transform FindModelChild(string childName)
        {
            return null;
        }

        // Crit is a chance in percent.
        protected bool RollCrit()
        {
            return random.NextDouble() * 100.0 < characterBody.crit;
        }
    }

    public class BaseSkillState : BaseState
    {
    }
}

namespace EntityStates.Captain.Weapon
{
    public class FireCaptainShotgun : BaseSkillState
    {
    }

    public class CallAirstrikeEnter : BaseSkillState
    {
    }

    public class FireTazer : BaseSkillState
    {
        public static string targetMuzzle = "MuzzleGun";
    }
}

namespace EntityStates.Mage.Weapon
{
    public class ThrowNovabomb : BaseSkillState
    {
    }
}

namespace EntityStates.BrotherMonster
{
    public class SlideForwardState : BaseSkillState
    {
    }
}

namespace RoR2
{
    public class EntityStateMachine : MonoBehaviour
    {
        public EntityState state;
        public SerializableEntityStateType mainStateType = new SerializableEntityStateType(typeof(Idle));
        // Whether this side owns the machine; only the owner fires and changes state.
        public bool hasAuthority;

        public void SetState(EntityState newState)
        {
            state?.OnExit();
            state = newState;
            newState.outer = this;
            newState.OnEnter();
        }

        public void SetNextStateToMain()
        {
            SetState((EntityState)Activator.CreateInstance(mainStateType.stateType));
        }

        // One physics step of the game.
        public void FixedUpdate()
        {
            state.FixedUpdate();
        }
    }
}
