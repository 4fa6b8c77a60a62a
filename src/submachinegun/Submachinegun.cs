/*
 * Defines a skill state that fires one hitscan bullet on entry, plays a firing gesture, and then
 * returns to the main state after a duration scaled by attack speed. Only the authoritative copy
 * fires and ends the state.
 */
using RoR2;
using UnityEngine;
using EntityStates.Captain.Weapon;
using EntityStates;

namespace submachinegun
{
    public class Submachinegun : BaseSkillState
    {
        public float baseDuration = 0.5f;

        public GameObject effectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/Hitspark");
        public GameObject hitEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/critspark");
        public GameObject tracerEffectPrefab = Resources.Load<GameObject>("prefabs/effects/tracers/tracerbanditshotgun");

        private float duration;

        private Transform muzzleTransform;

        public override void OnEnter()
        {
            base.OnEnter();
            // A higher attack speed shortens the state: base 0.5 s at attack speed 2 gives 0.25 s.
            this.duration = this.baseDuration / this.attackSpeedStat;
            Ray aimRay = base.GetAimRay();

            base.StartAimMode(aimRay, -3f, false);

            base.PlayAnimation("Gesture, Additive", "FireTazer", "FireTazer.playbackRate", this.duration);
            base.PlayAnimation("Gesture, Override", "FireTazer", "FireTazer.playbackRate", this.duration);
            this.muzzleTransform = base.FindModelChild(FireTazer.targetMuzzle);

            // Only the authoritative copy fires, so the bullet goes out once rather than once per
            // client.
            if (base.isAuthority)
            {
                new BulletAttack
                {
                    owner = base.gameObject,
                    weapon = base.gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 0f,
                    maxSpread = base.characterBody.spreadBloomAngle * 0f,
                    bulletCount = 1,
                    procCoefficient = 2f,
                    damage = base.characterBody.damage * 2f,
                    force = 3f,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    tracerEffectPrefab = tracerEffectPrefab,
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = base.RollCrit(),
                    HitEffectNormal = false,
                    stopperMask = LayerIndex.world.mask,
                    smartCollision = true,
                    maxDistance = 300f,

                }.Fire();
            }

        }
        public override void OnExit()
        {
            base.OnExit();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // Both checks must pass; non-authority copies never leave here and instead wait for
            // the state change.
            if (base.fixedAge >= this.duration && base.isAuthority)
            {
                this.outer.SetNextStateToMain();
                return;
            }
        }

        /// <summary>
        /// Other states need priority Skill or higher to interrupt this one.
        /// </summary>
        public override EntityStates.InterruptPriority GetMinimumInterruptPriority()
        {
            return EntityStates.InterruptPriority.Skill;
        }

    }
}
