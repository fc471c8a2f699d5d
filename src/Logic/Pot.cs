/*
 * A physics-driven pot in a circular arena. Each frame Update refills the power gauge, scales mass
 * and drag by the weight power-up, caps speed and kills a pot that leaves the arena; dead pots
 * slide along the rim and respawn after RespawnTime. Timed power-ups are stored as start
 * timestamps and are active while start plus duration is later than the stage time. Collisions and
 * power-up hits record the last pot responsible and when, which fall handlers use to credit
 * pushes. Die, Respawn, UsePower and collisions notify both the Stage and this pot's own events.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;

using Barrage.Mode;
using Barrage.Global;
using Barrage.Control;
using Barrage.Items._2D;
using Barrage.Items._3D;
using Barrage.Elements;
using Barrage.Nodes;
using Barrage.Render;
using Barrage.Elements.Cameras;
using Barrage.Logic;
using Barrage.Shaders;
using Barrage.Exceptions;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Barrage.FarseerPhysics;
using Barrage.FarseerPhysics.Common;
using System.Xml.XPath;
using Barrage.FarseerPhysics.Factories;
using Barrage.FarseerPhysics.Dynamics;
using Barrage.FarseerPhysics.Collisions;

namespace AvatarBump.Logic {
	class Pot : Entity {
		public enum PotState {
			Alive,
			Dead
		}

		public delegate void PotHandler(Pot p);

		public delegate void PotCollisionHandler(Pot p, Pot otherPot);
		public delegate void PowerHandler(Pot p, Vector2 direction);

		public const string POTS_DIR = "Pots/";

		/// <summary>
		/// Defaults to Alive, the first enum value.
		/// </summary>
		protected PotState state;

		private PowerHandler onUsePower;
		private PotHandler onFall;
		private PotHandler onRespawn;
		private PotCollisionHandler onCollision;

		private PotSelection selection;
		/// <summary>
		/// deathTime is set in Die; respawnTime is set when the pot joins a stage and on each
		/// respawn.
		/// </summary>
		private long deathTime, respawnTime;
		/// <summary>
		/// Rim angle where the pot died; the dead pot's orbit starts from it.
		/// </summary>
		private float deathAngle;

		public PotState State { get { return state; } }
		public bool IsAlive { get { return state == PotState.Alive; } }
		public uint Id { get { return selection.Id; } }

		public event PowerHandler OnUsePower {
			add { onUsePower += value; }
			remove { onUsePower -= value; }
		}
		public event PotHandler OnFall {
			add { onFall += value; }
			remove { onFall -= value; }
		}
		public event PotHandler OnRespawn {
			add { onRespawn += value; }
			remove { onRespawn -= value; }
		}
		public event PotCollisionHandler OnCollision {
			add { onCollision += value; }
			remove { onCollision -= value; }
		}
		public PotSelection PotSelection { get { return selection; } }

		/// <summary>
		/// Each power-up field holds its start time. Starting at minus the duration makes start
		/// plus duration equal 0, which is not later than time 0, so every effect starts inactive.
		/// </summary>
		private long extraSpeed = -GameGlobals.SpeedUp_Duration;
		private long freeze = -GameGlobals.Freeze_Duration;
		private long freezePowerGauge = -GameGlobals.FreezePowerGauge_Duration;
		private long extraWeight = -GameGlobals.ExtraWeight_Duration;
		private long fastPowerGauge = -GameGlobals.FastPowerGauge_Duration;
		private long lifeGuard = -GameGlobals.LifeGuard_Duration;

		public Pot(PotSelection ps) : base(GameGlobals.PotRadius, GameGlobals.PotMass) {
			this.selection = ps;
		}

		/// <summary>
		/// TimeDead is only meaningful while dead; TimeAlive counts from joining the stage or the
		/// last respawn.
		/// </summary>
		public long TimeDead { get { return Stage.Timer.TotalTime - deathTime; } }
		public long TimeAlive { get { return Stage.Timer.TotalTime - respawnTime; } }

		private Pot lastTouchedPot;
		private long lastTouchedPotTime;
		/// <summary>
		/// The last pot touched by this one, or the last pushed by a power up owned 
		/// by this one.
		/// </summary>
		public Pot LastTouchedPot { get { return lastTouchedPot; } }
		/// <summary>
		/// The timestamp of the last pot that was touched by this one, or the last
		/// one pushed by a power up owned by this one.
		/// </summary>
		public long LastTouchedPotTime { get { return lastTouchedPotTime; } }
		/// <summary>
		/// A pot is always on its own team; team -1 means no team and never matches another pot,
		/// not even another -1.
		/// </summary>
		public bool OnSameTeam(Pot otherPot) {
			if (otherPot == this)
				return true;
			if (otherPot.PotSelection.Team == -1 || PotSelection.Team == -1)
				return false;
			return otherPot.PotSelection.Team == PotSelection.Team;
		}

		// Geometria
		private static Barrage.FarseerPhysics.Dynamics.Body sBody;
		private static Barrage.FarseerPhysics.Collisions.Geom sGeom;
		/// <summary>
		/// Lazily builds one static circle body shared by every pot; PotsGeometry builds it first
		/// if needed.
		/// </summary>
		protected static Barrage.FarseerPhysics.Dynamics.Body PotsBody {
			get {
				if (sBody == null) {
					sBody = BodyFactory.Instance.CreateCircleBody(GameGlobals.PotRadius, GameGlobals.PotMass);
					sBody.IsAutoIdle = false;
				}
				return sBody;
			}
		}
		protected static Barrage.FarseerPhysics.Collisions.Geom PotsGeometry {
			get {
				if (sGeom == null)
					sGeom = GeomFactory.Instance.CreateCircleGeom(PotsBody, GameGlobals.PotRadius, 12);
				return sGeom;
			}
		}

		private uint powerGauge;
		/// <summary>
		/// Porcentaje de la barra de poder llena: [0, 1]
		/// </summary>
		public float PowerGauge { get { return (float)powerGauge / GameGlobals.PowerGaugeRefillTime; } }
		/// <summary>
		/// Needs a full gauge and no freeze.
		/// </summary>
		public bool CanUsePower { get { return powerGauge >= GameGlobals.PowerGaugeRefillTime && !IsFrozen; } }

		public override void SetStage(Stage stage) {
			base.SetStage(stage);
			respawnTime = stage.Timer.TotalTime;
		}

		protected override void InitPhysics(float radius, float mass) {
			base.InitPhysics(radius, mass);
			entityBody.LinearDragCoefficient = GameGlobals.PotDrag;
			entityGeom.CollisionResponseEnabled = true;
			entityGeom.RestitutionCoefficient = GameGlobals.PotRestitution;
			// Pots are category 1 and collide with categories 1 to 3; the handler added here is
			// removed in Dispose.
			entityGeom.CollisionCategories = CollisionCategory.Cat1;
			entityGeom.CollidesWith = CollisionCategory.Cat1 | CollisionCategory.Cat2 | CollisionCategory.Cat3;
			entityGeom.OnCollision += OnGeomCollision;
			entityGeom.FrictionCoefficient = 0f;

			Engine.Physics.Add(entityBody);
			Engine.Physics.Add(entityGeom);
		}

		/// <summary>
		/// Pot-to-pot contacts count when either pot is alive; dummy items and power-ups are only
		/// taken by a live pot. Returning true never cancels a contact.
		/// </summary>
		private bool OnGeomCollision(Geom g1, Geom g2, ContactList cList) {
			Pot p2 = g2.Tag as Pot;
			if (p2 != null) {
				if (IsAlive || p2.IsAlive)
					PotCollision(p2);
			}
			if (IsAlive) {
				DummyItem di = g2.Tag as DummyItem;
				if (di != null)
					Stage.TouchedDummy(this, di);

				PowerUp pu = g2.Tag as PowerUp;
				if (pu != null)
					Stage.GotPowerUp(pu, this);
			}
			return true;
		}

		/// <summary>
		/// Records the touched pot and time for fall attribution, then notifies the stage, then
		/// raises OnCollision.
		/// </summary>
		protected virtual void PotCollision(Pot p) {
			lastTouchedPot = p;
			lastTouchedPotTime = Stage.Timer.TotalTime;
			Stage.PotCollision(this, p);
			if (onCollision != null) onCollision(this, p);
		}

		/// <summary>
		/// Credits the owner of a power-up with this pot, so a fall within MaxTouchTime counts as a
		/// push by the owner.
		/// </summary>
		public void SetAffectedByPowerUp(Pot powerUpOwner) {
			lastTouchedPot = powerUpOwner;
			lastTouchedPotTime = Stage.Timer.TotalTime;
		}

		/// <summary>
		/// Called when a frame's refill makes power usable; empty here.
		/// </summary>
		protected virtual void PowerAvailable() {
		}

		public virtual void Update() {
			if (!Enabled) return;
			// Sampled before the refill so PowerAvailable fires only when this frame completes the
			// gauge while not frozen; a gauge that fills during a freeze does not fire it when the
			// freeze ends.
			bool couldPower = CanUsePower;
			if (!IsPowerGaugeFrozen)
				powerGauge += (uint)((float)Stage.Timer.LastInterval * PowerGaugeSpeed);
			powerGauge = Math.Min(powerGauge, GameGlobals.PowerGaugeRefillTime);
			if (!couldPower && CanUsePower) PowerAvailable();

			// Set every frame from the base values, so mass and drag return to normal once extra
			// weight expires.
			Body.Mass = GameGlobals.PotMass * WeightFactor;
			Body.LinearDragCoefficient = GameGlobals.PotDrag * WeightFactor;

			switch (state) {
				case PotState.Alive:
					// Speed is capped at PotMaxSpeed, times SpeedFactor while extra speed is
					// active.
					if (Body.LinearVelocity.Length() > GameGlobals.PotMaxSpeed * SpeedFactor)
						Body.LinearVelocity = GameMath.VectorSetLength(Body.LinearVelocity, GameGlobals.PotMaxSpeed * SpeedFactor);
					float Position_Length = Position.Length();
					// Beyond ArenaRadius a pot always dies; between ArenaFallRadius and
					// ArenaRadius it dies only when moving outward (positive dot product), so a
					// pot heading back inward survives.
					if (Position_Length > GameGlobals.ArenaRadius ||
						(Position_Length > GameGlobals.ArenaFallRadius &&
						Vector2.Dot(Body.LinearVelocity, Position) > 0))
						Die();
					break;
				case PotState.Dead:
					// A dead pot is pinned to the rim, moving 0.0004 radians per time unit from
					// deathAngle with zero velocity, until RespawnTime passes.
					SetPosition(GameMath.VectorFromAngle(deathAngle + 0.0004f * TimeDead, GameGlobals.ArenaRadius));
					Body.LinearVelocity = Vector2.Zero;
					if (TimeDead > GameGlobals.RespawnTime) Respawn();
					break;
			}
		}

		protected void Move(Vector2 movement) {
			if (IsFrozen) return;
			// Orientation changes only for input with squared length above 0.001, so tiny input
			// keeps the last facing.
			float length = movement.LengthSquared();
			if (length > 0.001f) orientation =
				Vector2.Normalize(movement);
			// Input that does not oppose the velocity (dot product at least 0) accelerates;
			// opposing input uses the brake force. Both are multiplied by WeightFactor, the same
			// factor applied to mass in Update.
			if (Vector2.Dot(movement, Body.LinearVelocity) >= 0)
				Body.ApplyForce(movement * GameGlobals.PotAcceleration * SpeedFactor * WeightFactor);
			else
				Body.ApplyForce(movement * GameGlobals.PotBrake * BrakeFactor * WeightFactor);
		}
		public void FillPowerGauge() {
			powerGauge = GameGlobals.PowerGaugeRefillTime;
		}
		public void EmptyPowerGauge() {
			powerGauge = 0;
		}

		public bool UsePower(Vector2 direction) {
			return UsePower(direction, 1f);
		}
		public virtual bool UsePower(Vector2 direction, float factor) {
			// A zero direction is rejected before anything changes, so a failed call leaves the
			// gauge full.
			if (direction.LengthSquared() == 0) return false;
			if (!CanUsePower || !IsAlive) return false;
			// Velocity is replaced, not added to, with factor times PowerSpeed along the
			// direction; the gauge empties, then the pot's event and the stage are notified.
			Body.LinearVelocity = GameMath.VectorSetLength(direction, factor * GameGlobals.PowerSpeed);
			powerGauge = 0;
			if (onUsePower != null) onUsePower(this, direction);
			Stage.PotUsePower(this, direction);
			return true;
		}

		/// <summary>
		/// Indica si la maceta está siendo potenciada con el powerup Plus, que le permite
		/// ir mas rapido y poder avanzar.
		/// </summary>
		public bool IsExtraSpeed {
			get {
				return extraSpeed + GameGlobals.SpeedUp_Duration > Stage.Timer.TotalTime;
			}
		}
		/// <summary>
		/// The TimeLeft values go negative once an effect has expired.
		/// </summary>
		public long ExtraMultiplierTimeLeft { get { return (extraSpeed + GameGlobals.SpeedUp_Duration) - Stage.Timer.TotalTime; } }
		protected float SpeedFactor { get { return IsExtraSpeed ? GameGlobals.SpeedUp_Effect : 1; } }
		protected float BrakeFactor { get { return IsExtraSpeed ? GameGlobals.SpeedUp_BrakeEffect : 1; } }
		/// <summary>
		/// Hace que una maceta reciba el multiplicador de velocidad durante 10 segundos.
		/// </summary>
		public void SetExtraSpeed() {
			extraSpeed = Stage.Timer.TotalTime;
		}

		/// <summary>
		/// Indica si la maceta está congelada.
		/// </summary>
		public bool IsFrozen { get { return freeze + GameGlobals.Freeze_Duration > Stage.Timer.TotalTime; } }
		public long FreezeTimeLeft { get { return (freeze + GameGlobals.Freeze_Duration) - Stage.Timer.TotalTime; } }
		/// <summary>
		/// Ignored for dead pots; velocity is cleared, and while frozen Move does nothing and
		/// CanUsePower is false.
		/// </summary>
		public void Freeze() {
			if (!IsAlive) return;
			freeze = Stage.Timer.TotalTime;
			Body.LinearVelocity = Vector2.Zero;
		}

		/// <summary>
		/// Indica si se está recibiendo el powerup FreezePowerGauge, que no permite
		/// cargar la barra de poder.
		/// </summary>
		public bool IsPowerGaugeFrozen {
			get {
				return freezePowerGauge + GameGlobals.FreezePowerGauge_Duration > Stage.Timer.TotalTime;
			}
		}
		public long FreezePowerGaugeTimeLeft { get { return (freezePowerGauge + GameGlobals.FreezePowerGauge_Duration) - Stage.Timer.TotalTime; } }
		/// <summary>
		/// Congela la barra de poder de una maceta.
		/// </summary>
		public void FreezePowerGauge() {
			// RestorePowers does not reset this timestamp, so a gauge freeze keeps running through
			// death and respawn.
			freezePowerGauge = Stage.Timer.TotalTime;
		}

		public bool IsExtraWeight {
			get {
				return extraWeight + GameGlobals.ExtraWeight_Duration > Stage.Timer.TotalTime;
			}
		}
		public long ExtraWeightTimeLeft { get { return (extraWeight + GameGlobals.ExtraWeight_Duration) - Stage.Timer.TotalTime; } }
		protected float WeightFactor { get { return IsExtraWeight ? GameGlobals.ExtraWeight_Effect : 1; } }
		/// <summary>
		/// Hace que una maceta pese más y no pueda ser movida con facilidad por otras macetas.
		/// </summary>
		public void SetExtraWeight() {
			extraWeight = Stage.Timer.TotalTime;
		}

		public bool IsFastPowerGauge {
			get {
				return fastPowerGauge + GameGlobals.FastPowerGauge_Duration > Stage.Timer.TotalTime;
			}
		}
		public long FastPowerGaugeTimeLeft { get { return (fastPowerGauge + GameGlobals.FastPowerGauge_Duration) - Stage.Timer.TotalTime; } }
		protected float PowerGaugeSpeed { get { return IsFastPowerGauge ? GameGlobals.FastPowerGauge_Effect : 1; } }
		/// <summary>
		/// Hace que una maceta cargue muy rápido su barra de poder.
		/// </summary>
		public void SetFastPowerGauge() {
			fastPowerGauge = Stage.Timer.TotalTime;
		}

		public bool IsLifeGuard {
			get {
				return lifeGuard + GameGlobals.LifeGuard_Duration > Stage.Timer.TotalTime;
			}
		}
		public long LifeGuardTimeLeft { get { return (lifeGuard + GameGlobals.LifeGuard_Duration) - Stage.Timer.TotalTime; } }
		public void SetLifeGuard() {
			lifeGuard = Stage.Timer.TotalTime;
		}

		public void ReceiveEarthquake() {
			Body.LinearVelocity = Vector2.Zero;
			// Velocity is cleared first so the pot moves only by the random impulse; a near-zero
			// shake vector is skipped so no length is set on it.
			Vector2 shake = GameMath.RandomVector2() * 2 - Vector2.One;
			if (shake.Length() > 0.0001f) Body.ApplyImpulse(GameMath.VectorSetLength(shake, GameGlobals.Earthquake_Impulse));
		}

		/// <summary>
		/// Resets every timed effect except the power-gauge freeze; called on death and respawn.
		/// </summary>
		protected void RestorePowers() {
			extraSpeed = -GameGlobals.SpeedUp_Duration;
			freeze = -GameGlobals.Freeze_Duration;
			extraWeight = -GameGlobals.ExtraWeight_Duration;
			lifeGuard = -GameGlobals.LifeGuard_Duration;
			fastPowerGauge = -GameGlobals.FastPowerGauge_Duration;
		}

		public void Die() {
			Die(true);
		}

		public virtual void Die(bool invokeFallEvent) {
			// An active lifeguard is used up instead of dying: the pot stays alive and is sent
			// back toward the centre at speed 10.
			if (IsLifeGuard) {
				lifeGuard = -GameGlobals.LifeGuard_Duration;
				Body.LinearVelocity = -GameMath.VectorSetLength(Position, 10);
				Stage.PotLifeguardUsed(this);
			} else {
				RestorePowers();
				deathTime = Stage.Timer.TotalTime;
				state = PotState.Dead;
				// With invokeFallEvent false the pot still dies but neither Stage.PotFall nor
				// OnFall is raised; the stage is told before the pot moves to the rim.
				if (invokeFallEvent) Stage.PotFall(this);
				// Snapping to the rim first makes deathAngle match the point where the Dead branch
				// of Update starts its orbit.
				SetPosition(GameMath.VectorSetLength(Position, GameGlobals.ArenaRadius));
				Body.LinearVelocity = Vector2.Zero;
				deathAngle = GameMath.VectorAngle(Position);
				if (invokeFallEvent && onFall != null) onFall(this);
			}
		}
		private void Respawn() {
			RestorePowers();
			// The pot leaves the rim heading toward the centre at RespawnReturnSpeed.
			Body.LinearVelocity = -GameMath.VectorSetLength(Position, GameGlobals.RespawnReturnSpeed);
			state = PotState.Alive;
			respawnTime = Stage.Timer.TotalTime;
			if (onRespawn != null) onRespawn(this);
		}

		/// <summary>
		/// Unhooks the collision handler and drops all subscribers before the base disposal.
		/// </summary>
		public override void Dispose() {
			if (entityGeom != null) entityGeom.OnCollision -= OnGeomCollision;
			selection = null;
			onUsePower = null;
			onFall = null;
			onRespawn = null;
			onCollision = null;
			base.Dispose();
		}
	}
}
