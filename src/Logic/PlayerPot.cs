/*
 * Drives a pot from one gamepad and adds rumble feedback to pot events. While the stage is
 * playable, each Update moves the pot by the owner's stick input, and pressing A while moving uses
 * the power in that direction. SetStage subscribes to the stage's start event and Dispose removes
 * that subscription. The collision, power-available, power-use and death overrides each start a
 * vibration and then run the base behaviour.
 */
using System;
using Barrage.Global;
using Barrage.Input;
using Barrage.Items;
using Barrage.Textures;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic
{
    class PlayerPot : Pot
    {
        PlayerIndex owner;

        public PlayerIndex Owner { get { return owner; } }

        public PlayerPot(PlayerPotSelection ppt) : base(ppt)
        {
            owner = ppt.PlayerIndex;
        }

        public override void Update()
        {
            if (Stage.IsInPlayableState)
            {
                // A vector is scaled down to length 1 only when it is longer than 1: (1, 1) has
                // squared length 2 and becomes about (0.707, 0.707), while a partial tilt such as
                // (0.5, 0) keeps its smaller magnitude.
                Vector2 movement = Controls.Movement(owner);
                
                // Its easier if this is done here
                if (movement.LengthSquared() > 1)
                    movement.Normalize();

                Move(movement);

                // A power needs a direction, so A is ignored while the stick is at rest.
                if (movement != Vector2.Zero)
                {
                    if (Controls.ButtonA(owner))
                    {
                        UsePower(movement);
                    }
                }
            }

            // Runs whether or not the stage is playable; only the input handling above is gated.
            base.Update();
        }

        public override void SetStage(Stage stage)
        {
            stage.OnStageStart += OnStageStart;
            base.SetStage(stage);
        }

        void OnStageStart(Stage s)
        {
            Gamepad.Instance(owner).vibrateFor(0.4f, 0.4f, 300);
        }

        protected override void PotCollision(Pot p)
        {
            // This adds the two speed magnitudes rather than measuring the velocity difference, so
            // speeds of 10 and 9 give 19, which is at least 18.75 and selects the stronger 0.5/0.8
            // rumble instead of 0.4/0.6.
            float relativeSpeed = Speed.Length() + p.Speed.Length();
            bool strong = relativeSpeed >= 18.75f;

            Gamepad.Instance(owner).vibrateFor(strong ? 0.5f : 0.4f, strong ? 0.8f : 0.6f, 250);

            base.PotCollision(p);
        }

        protected override void PowerAvailable()
        {
            Gamepad.Instance(owner).vibrateFor(0.4f, 0.4f, 100);

            base.PowerAvailable();
        }

        public override bool UsePower(Vector2 direction, float factor)
        {
            // Rumble is added only when the base call reports that the power was used.
            bool p = base.UsePower(direction, factor);
            if (p)
            {
                Gamepad.Instance(owner).vibrateFor(0.4f, 0.6f, 250);
            }
            return p;
        }

        public override void Die(bool invokeFallEvent)
        {
            Gamepad.Instance(owner).vibrateFor(0.4f, 0.6f, 500);

            base.Die(invokeFallEvent);
        }

        protected override void SetEnabled(bool value)
        {
            base.SetEnabled(value);

            // Vibration is stopped only when disabling, so a pot that is switched off does not
            // keep rumbling.
            if (!value)
                Gamepad.Instance(owner).StopVibration();
        }

        public override void Dispose()
        {
            // Stage may be null if SetStage was never called, and then there is no subscription to
            // remove.
            if (Stage != null)
            {
                Stage.OnStageStart -= OnStageStart;
            }

            base.Dispose();
        }
    }
}
